/*
 * Defines stage missions with localized descriptions, and a stage asset whose settings come from a
 * per-stage file. The asset's name picks the directory (campaign, endless or PvP), and the first
 * number in the name sets the file name. The file holds the stage JSON XOR-encoded with a fixed
 * key and written by RawSerializer. OnEnable decodes an existing file over the asset's fields, and
 * SaveContent writes new JSON and applies it to the asset at once.
 */
using System;
using System.IO;
using System.Text;
using System.Text.RegularExpressions;
using UnityEngine;

[Serializable]
public struct StageMission
{
    public StageMissionType type;
    public float value;
    
    public string Description()
    {
        switch (type)
        {
            case StageMissionType.KillTotal: return string.Format(I2.Loc.ScriptLocalization.mission_kill, value);
            // A health value of zero or less means there is no health threshold, so the plain
            // survive text is used.
            case StageMissionType.HPPC:
                if (value <= 0f)
                    return I2.Loc.ScriptLocalization.mission_survive; 
                return string.Format(I2.Loc.ScriptLocalization.mission_health, value);
            case StageMissionType.KillPC: return string.Format(I2.Loc.ScriptLocalization.mission_percent_kill, value);
            case StageMissionType.Target: return I2.Loc.ScriptLocalization.mission_boss;
        }

        return string.Empty;
    }
}

[CreateAssetMenu(menuName = "Custom/Stage")]
public class StageData : ScriptableObject
{
    public StageDiff[] diffs;
    public int starRequired;
    public int unlockLevel;

    /// <summary>
    /// XOR with the same key is its own inverse, so one method both encodes and decodes.
    /// </summary>
    private readonly int key = 5;

    void OnEnable()
    {
        string directory = string.Empty;
        // The names are tested in this order, so a name that contains both "Campaign" and
        // "Endless" uses the campaign directory.
        if (name.Contains("Campaign"))
            directory = Constants.campaignDirectory;
        else if (name.Contains("Endless"))
            directory = Constants.endlessDirectory;
        else if (name.Contains("PvP"))
            directory = Constants.pvpDirectory;

        // Example: "Campaign 12" gives index 12 and the file "12.axc" in the campaign directory. A
        // name with no digits makes int.Parse throw a FormatException.
        int index = int.Parse(Regex.Match(name, @"\d+").Value);
        string path = $"{directory}/{index}.axc";
        if (File.Exists(path))
        {
            // The file is opened only after File.Exists succeeds, so OpenOrCreate opens an
            // existing file here.
            using (FileStream inFile = File.Open(path, FileMode.OpenOrCreate))
            {
                Clifton.Tools.Data.RawDeserializer reader = new Clifton.Tools.Data.RawDeserializer(inFile);
                string content = EncryptDecrypt((string)reader.Deserialize(typeof(string)));
                // Overwrites this asset's serialized fields with the decoded content.
                StringSerializationAPI.DeserializeOverride(typeof(StageData), content, this);
            }
        }
    }
	
    public void SaveContent(string jsonData)
    {
        int index = int.Parse(Regex.Match(name, @"\d+").Value);
        string directory = string.Empty;
        if (name.Contains("Campaign"))
            directory = Constants.campaignDirectory;
        else if (name.Contains("Endless"))
            directory = Constants.endlessDirectory;
        else if (name.Contains("PvP"))
            directory = Constants.pvpDirectory;

        string path = $"{directory}/{index}.axc";
        using (FileStream outFile = File.Open(path, FileMode.OpenOrCreate))
        {
            Clifton.Tools.Data.RawSerializer writer = new Clifton.Tools.Data.RawSerializer(outFile);
            writer.Serialize(EncryptDecrypt(jsonData));            
        }

        // Applies the plain JSON straight to the asset, so no reload from the file is needed.
        StringSerializationAPI.DeserializeOverride(typeof(StageData), jsonData, this);
    }

    string EncryptDecrypt(string textToEncrypt)
    {
        StringBuilder inSb = new StringBuilder(textToEncrypt);
        StringBuilder outSb = new StringBuilder(textToEncrypt.Length);
        char c;
        for (int i = 0; i < textToEncrypt.Length; i++)
        {
            c = inSb[i];
            // Example: 'A' (65) XOR 5 is 'D' (68), and 68 XOR 5 gives 65 again.
            c = (char)(c ^ key);
            outSb.Append(c);
        }
        return outSb.ToString();
    }
}
