/*
 * Race-channel message that carries the crashed car to listeners.
 */
using UnityEngine;

[System.Serializable]
public class MessageCarCrashed : Message
{
	public Car car;
	
	public MessageCarCrashed(Car car) : base("race") {
		this.car = car;
	}
}
