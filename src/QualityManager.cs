/*
 * Picks and applies a Unity quality level from a list of QualitySetting entries, as a single
 * instance that persists across scenes. Start tests each entry against the hardware, then takes
 * the highest qualityLevelIndex that passed every test, capped by the name saved in PlayerPrefs.
 * Every change goes through UpdateQuality, which saves the name, sets QualitySettings.currentLevel
 * and creates a MessageQualityUpdated. SetQualitySetting, LowerQuality and RaiseQuality switch
 * between entries later, and Update reports the state to DebugWatch while debugging is on.
 */
using System;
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

	/// <summary>
	/// The first instance registers itself and survives scene loads. Any later instance destroys
	/// its own GameObject and is disabled, so it does nothing before it is removed.
	/// </summary>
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
		// Outside the editor the saved setting is always used, whatever the inspector value.
		if (!Application.isEditor)
		{
			this.usePlayerPrefs = true;
		}
		this.TestQualitySettings();
		string savedName = PlayerPrefs.GetString("QualitySetting", string.Empty);
		QualitySetting savedSetting = this.GetQualitySetting(savedName);
		QualitySetting bestSetting = null;
		foreach (QualitySetting setting in this.qualitySettings)
		{
			if (setting.testResults == GraphicsTestResults.PassedAll && (bestSetting == null || setting.qualityLevelIndex > bestSetting.qualityLevelIndex))
			{
				bestSetting = setting;
			}
		}
		// A saved choice can lower the pick but never raise it. With passing indices 0, 1 and 2, a
		// saved index of 1 gives 1, while a saved index of 3 keeps 2.
		if (bestSetting != null && savedSetting != null && bestSetting.qualityLevelIndex > savedSetting.qualityLevelIndex && this.usePlayerPrefs)
		{
			bestSetting = savedSetting;
		}
		if (bestSetting == null)
		{
			Debug.LogError("No Quality Setting Available!");
		}
		else
		{
			this.UpdateQuality(bestSetting);
		}
	}

	public virtual void Update()
	{
		// In builds, reporting happens only when the global debug flag is on; the editor skips
		// that check. Both cases also require this component's own debug flag.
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
		foreach (QualitySetting item in this.qualitySettings)
		{
			DebugWatch.Add(item.name + " Tests", item.testResults);
		}
		DebugWatch.End();
	}

	/// <summary>
	/// Only an entry whose tests all passed is applied. An unknown name logs an error and an
	/// unsupported entry logs a warning, and either way the current setting stays as it is.
	/// </summary>
	public virtual void SetQualitySetting(string qualitySettingName)
	{
		QualitySetting qualitySetting = null;
		foreach (QualitySetting candidate in this.qualitySettings)
		{
			if (candidate.name == qualitySettingName)
			{
				qualitySetting = candidate;
				break;
			}
		}
		if (qualitySetting == null)
		{
			Debug.LogError("Trying to set unknown quality setting: " + qualitySettingName);
		}
		else if (qualitySetting.testResults != GraphicsTestResults.PassedAll)
		{
			Debug.LogWarning("System does not support setting: " + qualitySettingName);
		}
		else
		{
			this.UpdateQuality(qualitySetting);
		}
	}

	/// <summary>
	/// Moves to the entry with the next lower qualityLevelIndex without looking at test results. It
	/// needs currentSetting to be set, and it does nothing when already at the lowest entry.
	/// </summary>
	public virtual void LowerQuality()
	{
		QualitySetting qualitySetting = null;
		foreach (QualitySetting candidate in this.qualitySettings)
		{
			if (candidate.qualityLevelIndex < this.currentSetting.qualityLevelIndex && (qualitySetting == null || candidate.qualityLevelIndex > qualitySetting.qualityLevelIndex))
			{
				qualitySetting = candidate;
			}
		}
		if (qualitySetting != null)
		{
			this.UpdateQuality(qualitySetting);
		}
	}

	/// <summary>
	/// Moves to the next higher qualityLevelIndex among entries that passed all tests, skipping any
	/// failed entries in between.
	/// </summary>
	public virtual void RaiseQuality()
	{
		QualitySetting qualitySetting = null;
		foreach (QualitySetting candidate in this.qualitySettings)
		{
			if (candidate.qualityLevelIndex > this.currentSetting.qualityLevelIndex && (qualitySetting == null || candidate.qualityLevelIndex < qualitySetting.qualityLevelIndex) && candidate.testResults == GraphicsTestResults.PassedAll)
			{
				qualitySetting = candidate;
			}
		}
		if (qualitySetting != null)
		{
			this.UpdateQuality(qualitySetting);
		}
	}

	private void UpdateQuality(QualitySetting newSetting)
	{
		QualitySetting oldSetting = this.currentSetting;
		this.currentSetting = newSetting;
		PlayerPrefs.SetString("QualitySetting", newSetting.name);
		QualitySettings.currentLevel = newSetting.unityQualityLevel;
		// The message object is not kept; any notification comes from its constructor.
		new MessageQualityUpdated(oldSetting, newSetting);
	}

	/// <summary>
	/// Each entry starts at PassedAll, and every failed check ORs in its own flag, so several
	/// failures can combine. The Dinosaur shader level needs no shader check.
	/// </summary>
	private void TestQualitySettings()
	{
		foreach (QualitySetting qualitySetting in this.qualitySettings)
		{
			qualitySetting.testResults = GraphicsTestResults.PassedAll;
			switch (qualitySetting.graphicsRequirements.shaderModel)
			{
			case ShaderModels.Dinosaur:
				break;
			case ShaderModels.ShaderModel1:
				if (!Shader.Find("Hidden/ShaderModel1_0").isSupported)
				{
					qualitySetting.testResults |= GraphicsTestResults.FailedShaderModel;
				}
				break;
			case ShaderModels.ShaderModel2:
				if (!Shader.Find("Hidden/ShaderModel2_0").isSupported)
				{
					qualitySetting.testResults |= GraphicsTestResults.FailedShaderModel;
				}
				break;
			case ShaderModels.ShaderModel3:
				if (!Shader.Find("Hidden/ShaderModel3_0").isSupported)
				{
					qualitySetting.testResults |= GraphicsTestResults.FailedShaderModel;
				}
				break;
			}
			if (SystemInfo.graphicsMemorySize < qualitySetting.graphicsRequirements.videoMemory)
			{
				qualitySetting.testResults |= GraphicsTestResults.FailedVideoMemory;
			}
			// Post-processing needs both image effects and render textures.
			if (qualitySetting.graphicsRequirements.postProcessing && (!SystemInfo.supportsImageEffects || !SystemInfo.supportsRenderTextures))
			{
				qualitySetting.testResults |= GraphicsTestResults.FailedPostProcessing;
			}
			if (qualitySetting.graphicsRequirements.depthRenderTextures)
			{
				if (!SystemInfo.SupportsRenderTextureFormat(RenderTextureFormat.Depth))
				{
					qualitySetting.testResults |= GraphicsTestResults.FailedDepthRenderTextures;
				}
			}
			if (qualitySetting.graphicsRequirements.shadows && !SystemInfo.supportsShadows)
			{
				qualitySetting.testResults |= GraphicsTestResults.FailedShadows;
			}
		}
	}

	/// <summary>
	/// Returns null when no entry has the given name, which includes the empty default used when
	/// nothing was saved.
	/// </summary>
	private QualitySetting GetQualitySetting(string qualitySettingName)
	{
		foreach (QualitySetting qualitySetting in this.qualitySettings)
		{
			if (qualitySetting.name == qualitySettingName)
			{
				return qualitySetting;
			}
		}
		return null;
	}
}
