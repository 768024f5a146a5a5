// QualityManager sends it when the quality setting changes.
[System.Serializable]
public class MessageQualityUpdated : Message
{
	public QualitySetting oldSetting;
	public QualitySetting newSetting;

	public MessageQualityUpdated(QualitySetting oldSetting, QualitySetting newSetting) : base("quality") {
		this.oldSetting = oldSetting;
		this.newSetting = newSetting;
	}
}
