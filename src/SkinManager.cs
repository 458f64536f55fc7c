/*
 * Groups skin assets into four lists by how each skin is obtained.
 */
using UnityEngine;
using System.Collections.Generic;

//皮肤管理器
public class SkinManager : ScriptableObject {
    public List<SkinData> CoinSkin;//出厂皮肤
    public List<SkinData> FreeSkin;//免费皮肤
    public List<SkinData> SignSkin;//签到皮肤
    public List<SkinData> ActSkin;//活动皮肤
}
