/*
 * Remote notification types with values 1, 2 and 4, which can be combined with bitwise OR; None is
 * zero.
 */
using UnityEngine;

    public enum P31RemoteNotificationType
    {
        None = 0,
        Badge = 1,
        Sound = 2,
        Alert = 4
    }
