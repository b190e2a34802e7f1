/*
 * Holds a room's mode, map and level as positions in lists rebuilt from
 * StaticGameData.MultiMapDataList on every use: modes in order of first appearance, maps as the
 * distinct SceneIDs of the chosen mode, and levels as all rows with that mode and scene. MapData
 * picks the level row, so all three indices must be in range for the current table, or list
 * indexing throws. Stepping a mode resets map and level to 0, stepping a map resets only the
 * level, and level steps alone.
 */
using System.Collections.Generic;

/// <summary>
/// 房间的游戏设置：模式、地图、难度，均为MultiMap表中的序号
/// 模式 = 表中出现的MapType，地图 = 该模式下的场景，难度 = 该模式该场景下的各行
/// </summary>
public class LANGameSetting
{
    public int ModeIndex { get; set; }
    public int MapIndex { get; set; }
    public int LevelIndex { get; set; }

    public LANGameSetting(int mode, int map, int level)
    {
        SetIndex(mode, map, level);
    }

    /// <summary>
    /// No range check here; out-of-range values only fail later, when MapData or a step reads the
    /// lists.
    /// </summary>
    public void SetIndex(int mode, int map, int level)
    {
        ModeIndex = mode;
        MapIndex = map;
        LevelIndex = level;
    }

    public MultiMapData MapData
    {
        get { return Levels()[LevelIndex]; }
    }

    public void IncreaseModeIndex() { SetIndex(Wrap(ModeIndex + 1, Modes().Count), 0, 0); }
    public void DecreaseModeIndex() { SetIndex(Wrap(ModeIndex - 1, Modes().Count), 0, 0); }
    public void IncreaseMapIndex() { SetIndex(ModeIndex, Wrap(MapIndex + 1, Maps().Count), 0); }
    public void DecreaseMapIndex() { SetIndex(ModeIndex, Wrap(MapIndex - 1, Maps().Count), 0); }
    public void IncreaseLevelIndex() { LevelIndex = Wrap(LevelIndex + 1, Levels().Count); }
    public void DecreaseLevelIndex() { LevelIndex = Wrap(LevelIndex - 1, Levels().Count); }

    // 左右切换时循环
    private static int Wrap(int index, int count)
    {
        // Example: index -1 with count 3 gives (-1 + 3) % 3 = 2, and index 3 gives 0. A count of 0
        // throws DivideByZeroException.
        return (index % count + count) % count;
    }

    private List<GamePlayMode> Modes()
    {
        List<GamePlayMode> modes = new List<GamePlayMode>();
        foreach (MultiMapData data in StaticGameData.MultiMapDataList)
        {
            if (!modes.Contains(data.MapType))
                modes.Add(data.MapType);
        }
        return modes;
    }

    private List<int> Maps()
    {
        GamePlayMode mode = Modes()[ModeIndex];
        List<int> maps = new List<int>();
        foreach (MultiMapData data in StaticGameData.MultiMapDataList)
        {
            if (data.MapType == mode && !maps.Contains(data.SceneID))
                maps.Add(data.SceneID);
        }
        return maps;
    }

    private List<MultiMapData> Levels()
    {
        GamePlayMode mode = Modes()[ModeIndex];
        int scene = Maps()[MapIndex];
        List<MultiMapData> levels = new List<MultiMapData>();
        foreach (MultiMapData data in StaticGameData.MultiMapDataList)
        {
            if (data.MapType == mode && data.SceneID == scene)
                levels.Add(data);
        }
        return levels;
    }
}
