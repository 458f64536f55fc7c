using DG.Tweening;
using UnityEngine;

public enum GiftType
{
    OneBox = 0,
    Coin = 1,
    TwoBox = 2,
    Tank = 3,
}
