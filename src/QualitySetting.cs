/*
 * Describes one selectable quality level: its ordering index, the Unity level it maps to, its
 * hardware requirements and the results of testing them at runtime.
 */
using System;
using UnityEngine;

[Serializable]
public class QualitySetting
{
	public string name;

	public int qualityLevelIndex;

	public QualityLevel unityQualityLevel;

	public GraphicsRequirements graphicsRequirements;

	[HideInInspector]
	public GraphicsTestResults testResults;

	public QualitySetting()
	{
		this.name = string.Empty;
		this.unityQualityLevel = QualityLevel.Good;
		this.testResults = GraphicsTestResults.PassedAll;
	}
}
