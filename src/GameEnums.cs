/*
 * Shared game enumerations with explicit values and no behavior: platform, lane position, scene,
 * sequence effect ids, swipe direction, team, transition, trigger, UI matching and unlock state.
 */
using System;

public enum Platform
{
    Editor = 0,
    Steam = 1,
    Epic = 2,
    MilaTor = 3,
}

public enum RacePostion
{
    Left = 0,
    Mid = 1,
    Right = 2,
}

public enum SceneEnum
{
    None = 0,
    HotUpdate = 1,
    Match = 2,
    Game = 3,
    GameResult = 4,
    UserGuide = 5,
}

public enum SequenceEffectConst
{
    EliminateBoom = 1001,
    EliminateClearLine = 1002,
    EliminateClearCol = 1003,
    EliminateOneDestroy = 1004,
    GetGold = 1005,
    GetBomb = 1006,
}

public enum SwipeDirection
{
    Up = 0,
    Down = 1,
    Left = 2,
    Right = 3,
}

/// <summary>
/// NONE is -1 and END (10) comes right after Team9, so Team0 to Team9 fill 0 through 9; TeamAll is
/// 11, above END.
/// </summary>
public enum TeamEnum
{
    NONE = -1,
    Team0 = 0,
    Team1 = 1,
    Team2 = 2,
    Team3 = 3,
    Team4 = 4,
    Team5 = 5,
    Team6 = 6,
    Team7 = 7,
    Team8 = 8,
    Team9 = 9,
    END = 10,
    TeamAll = 11,
}

public enum TransitionType
{
    None = 0,
    Fade = 1,
}

public enum TriggerType
{
    AddPoint = 0,
    AddTime = 1,
    EndGame = 2,
}

public enum UICompareType
{
    Tag = 0,
    Name = 1,
}

public enum UIConstEnum
{
    /// <summary>
    /// Invalid is -1, so it lies outside the panel ids, which start at 0.
    /// </summary>
    Invalid = -1,
    InningsResultPanel = 0,
}

[Serializable]
public enum UnlockStatus
{
    Unlocked = 0,
    Select = 1,
    Locked = 2,
}
