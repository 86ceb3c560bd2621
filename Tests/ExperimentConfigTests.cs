using System.Collections.Generic;
using System.Linq;
using StandIn;
using UnityEngine;
using Xunit;

public class ExperimentConfigTests : EngineTest
{
    private const string Config = "{\"defaultVariation\":{\"data\":{\"freeContentRatio\":\"0.5\",\"videoPremiumTime\":\"30\",\"hasInterstitials\":\"true\"}},"
        + "\"variations\":[{\"variationName\":\"noAds\",\"data\":{\"hasInterstitials\":\"false\",\"topBanner\":\"true\"}},{\"variationName\":\"sub\",\"data\":{\"onlySub\":\"true\"}}]}";

    private static ExperimentConfigDB Import(string json)
    {
        ExperimentConfigDB db = ScriptableObject.CreateInstance<ExperimentConfigDB>();
        db.SetDataFromImport(json);
        return db;
    }

    [Fact]
    public void ExportThenImportKeepsEveryVariation()
    {
        string exported = Import(Config).GetDataForExport();
        ExperimentConfigDB db = Import(exported);
        Assert.Equal(exported, db.GetDataForExport());

        ExperimentData noAds = db.GetExperimentData(1);
        Assert.Equal(0.5f, noAds.FreeContentRatio);
        Assert.Equal(30f, noAds.VideoPremiumTime);
        Assert.False(noAds.HasInterstitials);
        Assert.True(noAds.TopBanner);
        Assert.False(noAds.OnlySub);
        Assert.True(db.GetExperimentData(2).OnlySub);
        Assert.True(db.GetExperimentData(2).HasInterstitials);
        Assert.Equal("var2_sub", db.GetVariationName(2));
    }

    [Theory]
    [InlineData("0-50;1-30;7-20;", "0:50 1:30")]
    [InlineData("7-20;", "0:100")]
    [InlineData("0-0;1-0", "0:0 1:0 0:100")]
    [InlineData("0-40;1-x", "0:40")]
    [InlineData("garbage", "0:100")]
    public void VariationWeightsComeFromTagManager(string weights, string expected)
    {
        GameObject root = Player.CreateRoot("GTM");
        root.AddComponent<GoogleTagEditorMode>().editorValues = new List<GoogleTagEditorMode.Value>
        {
            new GoogleTagEditorMode.Value { key = "ExperimentWeights", value = weights }
        };
        root.AddComponent<GoogleTagManagerPlugin>();
        root.SetActive(true);

        List<ObjectWithProbability<int>> result = Import(Config).GetVariationsProbabilities();
        Assert.Equal(expected, string.Join(" ", result.Select(p => p.targetObject + ":" + p.probability)));
    }
}
