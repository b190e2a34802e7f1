/*
 * Serializable settings holding one default map ID, defaultMapID.
 */
using System;

[Serializable]
public class SelectLevelSceneInfo
{
	public int defaultMapID;
}
