// Reads the mission levels from the levels data file (Resources/levels: a JSON array of LevelData).
using System.Collections.Generic;
using System.Text.Json;
using UnityEngine;

public class DataReader {

    public List<LevelData> GetLevelsData() {
        TextAsset asset = Resources.Load<TextAsset>("levels");
        JsonSerializerOptions options = new JsonSerializerOptions { IncludeFields = true };
        return JsonSerializer.Deserialize<List<LevelData>>(asset.text, options);
    }
}
