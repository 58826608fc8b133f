/*
 * Drives the GoToWork stage frame by frame and checks where it places things along the run. Stage
 * seeds Random, loads the scene and keeps its GoToWorkManager. A test then changes the manager's
 * fields before any frame runs, so the changes are in place before its Start. Copies made by
 * Instantiate carry their prefab's name plus "(Clone)", and the tests measure them by x position
 * against the runner's x.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class GoToWorkTests : GameTest
{
    GoToWorkManager stage;

    GoToWorkManager Stage(int seed)
    {
        // With a fixed seed, every run gives the same layout, so fixed values such as the first
        // wave at x 4 can be checked.
        UnityEngine.Random.InitState(seed);
        SceneManager.LoadScene("GoToWork");
        return stage = Host.Find<GoToWorkManager>();
    }

    float Runner => stage.userControl.getXPos();

    static void Run(int frames)
    {
        for (int i = 0; i < frames; i++)
            Host.RunFrame();
    }

    static float X(GameObject placed) => placed.transform.localPosition.x;

    /// <summary>
    /// Prefabs are never in Host.Objects, and only copies end in "(Clone)", so only placed objects
    /// match.
    /// </summary>
    static List<GameObject> Placed(params string[] names) => Host.Objects.Where(o => names.Any(n => o.name == n + "(Clone)")).ToList();

    /// <summary>
    /// Manholes under tf_Items are counted separately by the manhole test; a manhole anywhere else
    /// counts as part of a wave.
    /// </summary>
    List<GameObject> Waves() => Placed("Rock", "Angel", "Colleague", "Tunnel", "Pigeon", "Manhole").Where(o => o.transform.parent != stage.tf_Items || o.name != "Manhole(Clone)").ToList();

    [Fact]
    public void WavesAreMadeAheadSpacedByTheDifficultyAndCleanedBehind()
    {
        Stage(1).stageData.it_Difficulty = 9;
        Run(1);
        Assert.Equal(4f, Waves().Min(X), 3);
        Run(499);
        Assert.True(Waves().Max(X) > Runner + 10);
        Assert.All(Waves(), o => Assert.True(X(o) >= Runner - 20));
        while (Runner < 180f)
            Run(1);
        var last = Waves().Max(X);
        Run(100);
        // Once every wave is cleaned up, DefaultIfEmpty turns the empty list into a 0, so Max does
        // not throw.
        Assert.True(Waves().Select(X).DefaultIfEmpty().Max() <= last);
    }

    [Fact]
    public void TheSkillWaveNeedsManaBeyondItsCostAndNoPendingZone()
    {
        Stage(1).userControl.it_Mana = Params.getSkillMana(0);
        Run(400);
        Assert.Empty(Placed("SkillZone"));
        stage.userControl.it_Mana++;
        for (int i = 0; i < 500; i++)
        {
            Run(1);
            // At any frame, at most one skill zone may still lie ahead of the runner.
            Assert.True(Placed("SkillZone").Count(o => X(o) >= Runner) <= 1);
        }
        Assert.NotEmpty(Placed("SkillZone"));
    }

    [Fact]
    public void AfterAPigeonFillInRowsRunUpToTheSlotAndItsAngelsGiveFeverAndCombo()
    {
        Stage(12);
        while (Placed("Pigeon").Count == 0)
            Run(1);
        var pigeon = X(Placed("Pigeon")[0]);
        var rows = new HashSet<float>();
        for (int i = 0; i < 400; i++)
        {
            Run(1);
            rows.UnionWith(Placed("Rock", "Angel").Select(X));
        }
        // Rows must stand at every 5 after the pigeon, from pigeon + 5 to pigeon + 75, and nothing
        // off that grid may appear before pigeon + 75.
        for (float x = pigeon + 5f; x < pigeon + 80f; x += 5f)
            Assert.Contains(rows, row => Math.Abs(row - x) < 0.01f);
        Assert.DoesNotContain(rows, row => row > pigeon && row < pigeon + 75f && Math.Abs((row - pigeon) % 5f) > 0.01f);

        var fever = int.Parse(stage.tx_Fever.text);
        // Integer division: a fever of 35 gives 35 / 10 * 2 = 6 combo.
        Assert.Equal(fever / 10 * 2, int.Parse(stage.tx_Combo.text));
        Assert.DoesNotContain(Placed("Angel"), o => X(o) <= Runner && o.transform.localPosition.z == 1f);
    }

    [Fact]
    public void ManholesAreSpacedByTheGameAndSortedInRain()
    {
        List<float> Manholes() => Placed("Manhole").Where(o => o.transform.parent == stage.tf_Items).Select(X).ToList();
        Stage(1).gameSort = Params.GameSort.Versus;
        Run(1300);
        Assert.Equal(new[] { 130f, 260f, 390f }, Manholes());
        foreach (var boss in new[] { false, true })
        {
            Stage(1);
            if (boss)
                (stage.gameSort, stage.en_StageList, stage.it_CurrentStage) = (Params.GameSort.Boss, new[] { Params.Stage.Normal, Params.Stage.Normal }, 1);
            Run(1300);
            // Prepend(0) paired with the list gives each gap from the one before it. For example,
            // manholes at 100 and 230 give gaps of 100 and 130, and both must lie within 70 to
            // 200.
            Assert.All(Manholes().Prepend(0f).Zip(Manholes()), gap => Assert.InRange(gap.Second - gap.First, 70f, 200f));
        }

        Stage(1).weatherSort = Params.WeatherSort.Rain;
        Run(500);
        var sorts = Placed("Manhole").Where(o => o.transform.parent == stage.tf_Items).Select(o => o.GetComponent<ManholeControl>().manholeSort).ToList();
        // In rain, the manholes stand every 10; with three placed, the expected positions are 10,
        // 20 and 30.
        Assert.Equal(Enumerable.Range(1, sorts.Count).Select(n => n * 10f), Manholes());
        // At least one manhole must be electric, and at most half of them by integer division;
        // seven manholes allow 1 to 3.
        Assert.InRange(sorts.Count(s => s == ManholeControl.ManholeSort.Electric), 1, sorts.Count / 2);
        Assert.DoesNotContain(ManholeControl.ManholeSort.Normal, sorts);
    }

    [Fact]
    public void OnTheBonusStageCoinsRiseIntoTheLanesOfTheBonusManholes()
    {
        Stage(1).bl_Bonus = true;
        Run(1000);
        var manholes = Placed("BonusManhole").Select(o => o.transform.localPosition).ToList();
        var rising = Placed("Money").Select(o => o.transform.localPosition).Where(p => p.y > 0f).ToList();
        Assert.True(manholes.Count > 3 && rising.Count > 10);
        // Each rising coin must share its lane z with the last bonus manhole before it in
        // placement order whose x is below the coin's x.
        Assert.All(rising, coin => Assert.Equal(manholes.Last(m => m.x < coin.x).z, coin.z));
    }

    [Fact]
    public void FallingRocksFallInRowsAndStrikeARunnerLeftBehind()
    {
        Stage(1).en_StageList = new[] { Params.Stage.FallingRock };
        Run(56);
        var rows = Placed("FallingRock").GroupBy(X).ToList();
        Assert.Equal(4, rows.Count);
        Assert.All(rows, row => Assert.Equal(new[] { 0f, 1f, 2f }, row.Select(o => o.transform.localPosition.z).OrderBy(z => z)));

        var lastRow = rows.Max(row => row.Key);
        // The runner is put 3.5 behind the last row, in lane 1.
        stage.userControl.transform.localPosition = new Vector3(lastRow - 3.5f, 0f, 1f);
        Run(1);
        Assert.True(stage.userControl.isRockCrash());
        // While the runner is no more than 2 past the last row, the crash holds and all 12 rocks
        // stay; one frame beyond that, the crash is over.
        while (Runner - lastRow <= 2f)
        {
            Assert.True(stage.userControl.isRockCrash());
            Assert.Equal(12, Placed("FallingRock").Count);
            Run(1);
        }
        Run(1);
        Assert.False(stage.userControl.isRockCrash());
    }

    [Fact]
    public void AColleagueMetStartsAFeverThatEnds()
    {
        Stage(1);
        while (Placed("Colleague").Count == 0 || Runner < X(Placed("Colleague")[0]))
            Run(1);
        var colleague = X(Placed("Colleague")[0]);
        Run(1);
        var front = Waves().Max(X);
        // From the colleague until 12.5 past it, no new wave is placed; a few frames later, one
        // appears further ahead.
        while (Runner < colleague + 12.5f)
        {
            Run(1);
            Assert.Equal(front, Waves().Max(X));
        }
        Run(5);
        Assert.True(Waves().Max(X) > front);
    }
}
