/*
 * Serializable set of one map's assets: road and background sprites, a background object, four
 * barrier sizes and a pipe flag.
 */
using UnityEngine;

[System.Serializable]
public class MapStyle
{
    public Sprite[] Roads;//把地图所用到的道路素材放入这样做方便换关卡换图
    public Sprite[] Backgrounds;//把地图所用到的背景素材放入

    public GameObject backgroundObj;
    public GameObject OneBarrier;//1*1筑墙
    public GameObject TwoBarrier;//2*2筑墙
    public GameObject ThreeBarrier;//3*3筑墙
    public GameObject FourBarrier;//4*4筑墙
    public bool isPipe;
}
