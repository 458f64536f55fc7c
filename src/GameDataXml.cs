/*
 * The rest of GameData: parses configText (Config.xml) into the eight enemy configs, the player
 * config and the level list. Each element's attributes are named after the config class's fields.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;
using System.Xml;

public partial class GameData
{
    private void LoadXml()
    {
        XmlDocument doc = new XmlDocument();
        doc.LoadXml(configText);
        XmlElement root = doc.DocumentElement;
        // root[name] gives the first child element with that name, or null when there is none, and
        // ReadConfig then throws NullReferenceException. So each of these nine elements must
        // exist.
        SetBunkerEnmy(ReadConfig<EnmyConfig>(root["BunkerEnmy"]));
        SetHeapEnmy(ReadConfig<EnmyConfig>(root["HeapEnmy"]));
        SetPanzerEnmy(ReadConfig<EnmyConfig>(root["PanzerEnmy"]));
        SetTowerEnmy(ReadConfig<EnmyConfig>(root["TowerEnmy"]));
        SetCarBoss(ReadConfig<EnmyConfig>(root["CarBoss"]));
        SetTankBoss(ReadConfig<EnmyConfig>(root["TankBoss"]));
        SetFortBoss(ReadConfig<EnmyConfig>(root["FortBoss"]));
        SetCenterBoss(ReadConfig<EnmyConfig>(root["CenterBoss"]));
        SetPlayer(ReadConfig<PlayConfig>(root["Player"]));

        List<LevelConfig> levels = new List<LevelConfig>();
        // GetElementsByTagName finds Level elements at any depth below the root, in document
        // order, and that becomes the order of the list. If there are none, the list is empty.
        foreach (XmlElement level in root.GetElementsByTagName("Level"))
        {
            levels.Add(ReadConfig<LevelConfig>(level));
        }
        SetLevels(levels);
    }

    /// <summary>
    /// Public fields whose names match an attribute are converted from its text with the invariant
    /// culture, so "1.5" reads as 1.5. Other fields keep their new T() values, extra attributes are
    /// ignored, and text that does not convert throws.
    /// </summary>
    private static T ReadConfig<T>(XmlElement element) where T : new()
    {
        T config = new T();
        foreach (FieldInfo field in typeof(T).GetFields())
        {
            if (element.HasAttribute(field.Name))
            {
                field.SetValue(config, Convert.ChangeType(element.GetAttribute(field.Name), field.FieldType, CultureInfo.InvariantCulture));
            }
        }
        return config;
    }
}
