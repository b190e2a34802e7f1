/*
 * Serializable settings holding one default character ID, defaultCharID.
 */
using System;

[Serializable]
public class SelectCharSceneInfo
{
	public int defaultCharID;
}
