/// <summary>
/// One prop entry of GenerateProps' fills; both scale bounds default to 1.
/// </summary>
[System.Serializable]
public class DataPropFill
{
	public TrackProp prop;
	public bool randomRotate;
	public float minScale = 1, maxScale = 1;
}
