using System;
using System.Text;
using UnityEngine;

[Serializable]
public class QualityManager : MonoBehaviour
{
	public QualitySetting[] qualitySettings;

	[HideInInspector]
	public QualitySetting currentSetting;

	public bool usePlayerPrefs;

	public bool debug;

	[NonSerialized]
	public static QualityManager instance;

	public QualityManager()
	{
		this.usePlayerPrefs = true;
	}

	static QualityManager()
	{
	}

	public virtual void Awake()
	{
		this.currentSetting = null;
		if (QualityManager.instance)
		{
			UnityEngine.Object.Destroy(this.gameObject);
			base.enabled = false;
			return;
		}
		QualityManager.instance = this;
		UnityEngine.Object.DontDestroyOnLoad(this);
	}

	public virtual void Start()
	{
		if (!Application.isEditor)
		{
			this.usePlayerPrefs = true;
		}
		this.TestQualitySettings();
		string @string = PlayerPrefs.GetString("QualitySetting", string.Empty);
		QualitySetting qualitySetting = this.GetQualitySetting(@string);
		QualitySetting qualitySetting2 = null;
		QualitySetting[] array = this.qualitySettings;
		QualitySetting[] array2;
		int num;
		for (array2 = array, num = ((Array)array2).Length; num > 0; num--)
		{
			QualitySetting qualitySetting3 = array2[((Array)array2).Length - num];
			if (qualitySetting3.testResults == GraphicsTestResults.PassedAll && (qualitySetting2 == null || qualitySetting3.qualityLevelIndex > qualitySetting2.qualityLevelIndex))
			{
				qualitySetting2 = qualitySetting3;
			}
		}
		if (qualitySetting2 != null && qualitySetting != null && qualitySetting2.qualityLevelIndex > qualitySetting.qualityLevelIndex && this.usePlayerPrefs)
		{
			qualitySetting2 = qualitySetting;
		}
		if (qualitySetting2 == null)
		{
			Debug.LogError("No Quality Setting Available!");
		}
		else
		{
			this.UpdateQuality(qualitySetting2);
		}
	}

	public virtual void Update()
	{
		if (!Application.isEditor)
		{
			if (!Global.instance.debug)
			{
				return;
			}
		}
		if (!this.debug)
		{
			return;
		}
		DebugWatch.Begin("Quality Manager");
		if (this.currentSetting != null)
		{
			DebugWatch.Add("Current Setting", this.currentSetting.name);
		}
		else
		{
			DebugWatch.Add("Current Setting", "None");
		}
		QualitySetting[] array = this.qualitySettings;
		QualitySetting[] array2;
		int num;
		for (array2 = array, num = ((Array)array2).Length; num > 0; num--)
		{
			QualitySetting item = array2[((Array)array2).Length - num];
			DebugWatch.Add(new StringBuilder().Append(item.name).Append(" Tests").ToString(), item.testResults);
		}
		DebugWatch.End();
	}

	public virtual void SetQualitySetting(string qualitySettingName)
	{
		QualitySetting qualitySetting = null;
		QualitySetting[] array = this.qualitySettings;
		QualitySetting[] array2;
		int num;
		for (array2 = array, num = ((Array)array2).Length; num > 0; num--)
		{
			QualitySetting qualitySetting2 = array2[((Array)array2).Length - num];
			if (qualitySetting2.name == qualitySettingName)
			{
				qualitySetting = qualitySetting2;
				break;
			}
		}
		if (qualitySetting == null)
		{
			Debug.LogError(new StringBuilder().Append("Trying to set unknown quality setting: ").Append(qualitySettingName).ToString());
		}
		else if (qualitySetting.testResults != 0)
		{
			Debug.LogWarning(new StringBuilder().Append("System does not support setting: ").Append(qualitySettingName).ToString());
		}
		else
		{
			this.UpdateQuality(qualitySetting);
		}
	}

	public virtual void LowerQuality()
	{
		QualitySetting qualitySetting = null;
		QualitySetting[] array = this.qualitySettings;
		QualitySetting[] array2;
		int num;
		for (array2 = array, num = ((Array)array2).Length; num > 0; num--)
		{
			QualitySetting qualitySetting2 = array2[((Array)array2).Length - num];
			if (qualitySetting2.qualityLevelIndex < this.currentSetting.qualityLevelIndex && (qualitySetting == null || qualitySetting2.qualityLevelIndex > qualitySetting.qualityLevelIndex))
			{
				qualitySetting = qualitySetting2;
			}
		}
		if (qualitySetting != null)
		{
			this.UpdateQuality(qualitySetting);
		}
	}

	public virtual void RaiseQuality()
	{
		QualitySetting qualitySetting = null;
		QualitySetting[] array = this.qualitySettings;
		QualitySetting[] array2;
		int num;
		for (array2 = array, num = ((Array)array2).Length; num > 0; num--)
		{
			QualitySetting qualitySetting2 = array2[((Array)array2).Length - num];
			if (qualitySetting2.qualityLevelIndex > this.currentSetting.qualityLevelIndex && (qualitySetting == null || qualitySetting2.qualityLevelIndex < qualitySetting.qualityLevelIndex) && qualitySetting2.testResults == GraphicsTestResults.PassedAll)
			{
				qualitySetting = qualitySetting2;
			}
		}
		if (qualitySetting != null)
		{
			this.UpdateQuality(qualitySetting);
		}
	}

	private void UpdateQuality(QualitySetting newSetting)
	{
		QualitySetting qualitySetting = this.currentSetting;
		this.currentSetting = newSetting;
		PlayerPrefs.SetString("QualitySetting", newSetting.name);
		QualitySettings.currentLevel = newSetting.unityQualityLevel;
		MessageQualityUpdated messageQualityUpdated = new MessageQualityUpdated(qualitySetting, newSetting);
	}

	private void TestQualitySettings()
	{
		QualitySetting[] array = this.qualitySettings;
		QualitySetting[] array2;
		int num;
		for (array2 = array, num = ((Array)array2).Length; num > 0; num--)
		{
			QualitySetting qualitySetting = array2[((Array)array2).Length - num];
			qualitySetting.testResults = GraphicsTestResults.PassedAll;
			ShaderModels shaderModel = qualitySetting.graphicsRequirements.shaderModel;
			switch (shaderModel)
			{
			case ShaderModels.Dinosaur:
				break;
			case ShaderModels.ShaderModel1:
				if (!Shader.Find("Hidden/ShaderModel1_0").isSupported)
				{
					qualitySetting.testResults = (qualitySetting.testResults | GraphicsTestResults.FailedShaderModel);
				}
				break;
			case ShaderModels.ShaderModel2:
				if (!Shader.Find("Hidden/ShaderModel2_0").isSupported)
				{
					qualitySetting.testResults = (qualitySetting.testResults | GraphicsTestResults.FailedShaderModel);
				}
				break;
			case ShaderModels.ShaderModel3:
				if (!Shader.Find("Hidden/ShaderModel3_0").isSupported)
				{
					qualitySetting.testResults = (qualitySetting.testResults | GraphicsTestResults.FailedShaderModel);
				}
				break;
			}
			if (SystemInfo.graphicsMemorySize < qualitySetting.graphicsRequirements.videoMemory)
			{
				qualitySetting.testResults = (qualitySetting.testResults | GraphicsTestResults.FailedVideoMemory);
			}
			if (qualitySetting.graphicsRequirements.postProcessing && (!SystemInfo.supportsImageEffects || !SystemInfo.supportsRenderTextures))
			{
				qualitySetting.testResults = (qualitySetting.testResults | GraphicsTestResults.FailedPostProcessing);
			}
			if (qualitySetting.graphicsRequirements.depthRenderTextures)
			{
				if (!SystemInfo.SupportsRenderTextureFormat(RenderTextureFormat.Depth))
				{
					qualitySetting.testResults = (qualitySetting.testResults | GraphicsTestResults.FailedDepthRenderTextures);
				}
			}
			if (qualitySetting.graphicsRequirements.shadows && !SystemInfo.supportsShadows)
			{
				qualitySetting.testResults = (qualitySetting.testResults | GraphicsTestResults.FailedShadows);
			}
		}
	}

	private QualitySetting GetQualitySetting(string qualitySettingName)
	{
		QualitySetting[] array = this.qualitySettings;
		QualitySetting[] array2;
		int num;
		for (array2 = array, num = ((Array)array2).Length; num > 0; num--)
		{
			QualitySetting qualitySetting = array2[((Array)array2).Length - num];
			if (qualitySetting.name == qualitySettingName)
			{
				return qualitySetting;
			}
		}
		return null;
	}
}
