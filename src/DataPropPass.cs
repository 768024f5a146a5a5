/// <summary>
/// Settings for one named pass of GenerateProps' track props: the props, their spacing, angle
/// range, chances and turn side.
/// </summary>
[System.Serializable]
public class DataPropPass
{
	public string name;
	public TrackProp[] props;
	public int interval, lookOffset;
	public float minAngle, maxAngle, chanceOn, chanceOff;
	public PropTurnPosition turn;
}
