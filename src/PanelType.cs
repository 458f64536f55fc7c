/*
 * Enums for UI panel layers and tank skin types.
 */
using UnityEngine;

/// <summary>
/// UI层级
/// </summary>
public enum PanelType
{
    /// <summary>
    /// -1 keeps None apart from Main at 0 and the panels counting up after it.
    /// </summary>
    None = -1,
    Main = 0,
    Shop,
    Settings,
    Sign,
    Tank,
}
public enum TankSkinType
{
    Coin = 0,
    Free,
    Sign,
    Act
}
