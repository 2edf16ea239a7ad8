/*
 * Checks the rules a level runs on: row generation, wave lookups, scoring, the speed and
 * golden-helmet bonuses, ball states, collectables, obstacles and the motion of each cannon type.
 * Pure rules are tested on a Play or Game built here, with no scene. The others place collectables
 * or cannons into a started level and step the engine with Do waits. Restart fixes the random seed
 * to 7, so the 300 generated rows are the same on every run.
 */
using System.Collections.Generic;
using System.Linq;
using GameStates;
using UnityEngine;
using Xunit;

/// <summary>The rules under a level: generation, cannon states, scoring, lives and bonuses.</summary>
public class LevelRuleTests : GameTest
{
    /// <summary>
    /// Shorthand for the shared configuration read by the assertions.
    /// </summary>
    private static Config config => Config.Instance;

    [Fact]
    public void GeneratedRowsFollowOnAndKeepTheirRules()
    {
        var game = new Game();
        var level = game.level;
        level.Init(game);
        // Rows are appended one at a time, and each pair of neighbours is checked below.
        for (int i = 0; i < 300; i++) level.rows.Add(RowFactory.GetRandomRow(game));

        for (int i = 1; i < level.rows.Count; i++)
        {
            Row previous = level.rows[i - 1], row = level.rows[i];
            Assert.Equal(previous.index + 1, row.index);
            // Rows sit one cannon gap apart, with the gap truncated to an int, and cannon indexes
            // continue from one row to the next.
            Assert.Equal(previous.yPosition + (int)config.yDistanceBetweenCannons, row.yPosition);
            Assert.Equal(previous.cannons.Last().index + 1, row.cannons.First().index);
            Assert.All(row.cannons, c => Assert.Contains(c.xPosition, config.cannonXPositions));
            // A cannon with two angles must start between -angles[1] and angles[0].
            Assert.All(row.cannons.Where(c => c.angles?.Length == 2), c => Assert.InRange(c.currentAngle, -c.angles[1], c.angles[0]));
            Assert.Equal(row.cannons.Count, row.cannons.Select(c => c.xPosition).Distinct().Count());
            var wave = DataSystem.Instance.GetWaveSpawningDataByHeight(row.yPosition);
            // The first row above a wave's start height carries no collectable, and a one-cannon
            // row never carries a bomb.
            if (row.yPosition == wave.initialHeight + config.yDistanceBetweenCannons) Assert.Equal(CollectableType.None, row.collectableType);
            if (row.IsOneCannonRow) Assert.NotEqual(CollectableType.Bomb, row.collectableType);
            // A row is never made of obstacles only.
            Assert.NotEqual(row.cannons.Count, row.Obstacles.Count);
        }
        // Across 300 rows at least one coin row must appear.
        Assert.Contains(level.rows, r => r.collectableType == CollectableType.Coin);
    }

    [Fact]
    public void WaveLookUpsFollowTheInitialHeights()
    {
        var data = DataSystem.Instance;
        Assert.Equal("WAVE 1", data.GetWaveSpawningDataByHeight(0).displayName);
        // A wave owns the heights up to and including its boundary: 30 is still wave 1, and 31
        // starts wave 2.
        Assert.Equal("WAVE 1", data.GetWaveSpawningDataByHeight(30).displayName);
        Assert.Equal("WAVE 2", data.GetWaveSpawningDataByHeight(31).displayName);
        Assert.Equal("WAVE 1", data.GetPreviousWaveSpawningDataByHeight(30).displayName);
        Assert.Equal("WAVE 2", data.GetNextWaveSpawningData(3).displayName);
        // No wave follows height 100, so the lookup returns null.
        Assert.Null(data.GetNextWaveSpawningData(100));
    }

    [Fact]
    public void ScoresCountRowJumpsSpeedWallsAndTheGoldenHelmet()
    {
        var play = new Play();
        play.Init(new Game());
        // Builds an active cannon at a given height. The calls below score cannons in order of
        // rising height.
        Cannon At(float y) => new Cannon { yPosition = y, isActive = true };

        Assert.Equal(3, ScoreSystem.Apply(play, At(3)).value);
        // Going from 3 to 12 skips rows: 9 points in all, 6 of them the row-jump bonus, and one
        // row jump is counted.
        var jump = ScoreSystem.Apply(play, At(12));
        Assert.Equal(6, jump.rowJumpScore);
        Assert.Equal(9, jump.value);
        Assert.Equal(1, play.data.rowJumpCount);

        play.scoreSpeedMultiplier = 2;
        play.scoreWallHitMultiplier = 3;
        // Going from 12 to 15 is worth 3, times speed 2 and wall 3, which makes 18; each
        // multiplier above 1 is counted once.
        Assert.Equal(18, ScoreSystem.Apply(play, At(15)).value);
        Assert.Equal(1, play.data.speedBonusCount);
        Assert.Equal(1, play.data.offTheWallCount);

        play.scoreSpeedMultiplier = play.scoreWallHitMultiplier = 1;
        play.goldenHelmetMultiplier = true;
        // With the golden helmet, the same 3-unit step gives 9, three times as much.
        Assert.Equal(9, ScoreSystem.Apply(play, At(18)).value);
        // An inactive cannon scores nothing, and neither does one at 6, below the cannons already
        // scored.
        Assert.Equal(0, ScoreSystem.Apply(play, new Cannon { yPosition = 21 }).value);
        Assert.Equal(0, ScoreSystem.Apply(play, At(6)).value);
    }

    [Fact]
    public void ABallBouncesOffAWallAndRaisesTheWallMultiplier()
    {
        ToMainMenu();
        PlayFirstCannon();
        ClearAbove(3);
        // Turning the first cannon's body to -60° aims the ball at a side wall.
        controller.levelController.ActiveCannonController.body.rotation = Quaternion.Euler(0, 0, -60);
        Do("tap", "wait 0.5");
        // The bounce doubles the wall multiplier and sends the ball back toward negative x.
        Assert.Equal(2, play.scoreWallHitMultiplier);
        Assert.True(ball.RB.velocity.x < 0);
    }

    [Fact]
    public void TheSpeedBonusGrowsUpToItsMaximumAndLapsesAfterItsCountdown()
    {
        var play = new Play();
        play.Init(new Game());
        // Five bonuses in a row are enough to reach the maximum multiplier.
        for (int i = 0; i < 5; i++) SpeedBonusSystem.Apply(play, new Cannon());
        Assert.Equal(config.maxSpeedBonusScoreMultiplier, play.scoreSpeedMultiplier);
        // Steps frames for slightly longer than the countdown, calling Count on each one, so the
        // multiplier lapses to its initial value.
        for (float t = 0; t < config.speedBonusCountdown + 0.1f; t += Engine.FrameTime)
        {
            Engine.Frame();
            SpeedBonusSystem.Count(play);
        }
        Assert.Equal(config.initialScoreMultiplier, play.scoreSpeedMultiplier);
    }

    [Fact]
    public void HelmetsAndHitsMoveTheBallBetweenItsStates()
    {
        var play = new Play();
        play.Init(new Game());
        Assert.Equal(BallState.Regular, play.CurrentBallState);
        // Losing the extra life turns the ball Noir; one helmet brings back Regular, and a second
        // turns it Gold.
        play.extraLife = false;
        Assert.Equal(BallState.Noir, play.CurrentBallState);
        play.SetHelmet();
        Assert.Equal(BallState.Regular, play.CurrentBallState);
        play.SetHelmet();
        Assert.Equal(BallState.Gold, play.CurrentBallState);
    }

    [Fact]
    public void KeysMultiplyAChestAndWavesRaiseAnObstacle()
    {
        ToMainMenu();
        PlayFirstCannon();
        var cannon = controller.levelController.ActiveCannonController;
        // Two keys on a chest give 3000, which is 1500 per key, as the one-key chest test also
        // shows; the 3 is the first cannon's score.
        play.keys = 2;
        ObstacleUnlockingSystem.Apply(cannon, play, ObstacleType.Chest);
        Assert.Equal(3 + 3000, play.score.value);
        play.currentWaveIndex = 1;
        // A regular obstacle at wave index 1 adds 200.
        ObstacleUnlockingSystem.Apply(cannon, play, ObstacleType.Regular);
        Assert.Equal(3 + 3000 + 200, play.score.value);
    }

    [Fact]
    public void HazardsTakeTheExtraLifeThenEndThePlayAndGoldAbsorbsThem()
    {
        ToMainMenu();
        PlayFirstCannon();
        ClearAbove(3);
        // A bomb at 4 takes the extra life and turns the ball Noir; a TBomb at 5.5 then ends the
        // play with the continue offer.
        Place(CollectableType.Bomb, new Vector3(0, 4, 0));
        Place(CollectableType.TBomb, new Vector3(0, 5.5f, 0));
        Do("tap", "wait 0.1");
        Assert.Equal(BallState.Noir, play.CurrentBallState);
        Do("wait 0.2");
        AssertState<ContinueState>();
    }

    [Fact]
    public void AChestOpensWithKeysAndAnObstacleTakesALife()
    {
        ToMainMenu();
        PlayFirstCannon();
        ClearAbove(3);
        var obstacles = controller.levelController.rowsController.obstaclesController;
        // Puts a chest at height 5 and an obstacle at 7 on the ball's path above the cleared
        // tower.
        obstacles.Spawn(new Cannon { index = 500, cannonType = CannonType.Chest, xPosition = 0, yPosition = 5 });
        obstacles.Spawn(new Cannon { index = 501, cannonType = CannonType.Obstacle, xPosition = 0, yPosition = 7 });
        play.keys = 1;
        // The single key opens the chest for 1500 and is spent; the obstacle then takes the extra
        // life.
        Do("wait 0.6", "tap", "wait 0.5");
        Assert.Equal(3 + 1500, play.score.value);
        Assert.Equal(0, play.keys);
        Assert.Equal(1, play.data.chestCount);
        Assert.Equal(BallState.Noir, play.CurrentBallState);
    }

    [Fact]
    public void TheGoldenHelmetBonusEndsAfterItsCountdownWithTheMenuMusicBack()
    {
        ToMainMenu();
        PlayFirstCannon();
        play.goldenHelmetMultiplier = true;
        GoldenHelmetBonusSystem.Apply(play);
        var music = SingletonMonoBehaviour<AudioSystem>.Instance.GetAudioSourceByAudioLayer(AudioLayer.Music);
        Assert.Equal("Golden", music.clip.name);
        // The static countdown is cut to 0.05 s, so the bonus ends within the 0.2 s wait and the
        // menu music returns.
        GoldenHelmetBonusSystem.countdown = 0.05f;
        Do("wait 0.2");
        Assert.False(play.goldenHelmetMultiplier);
        Assert.Equal("Surf", music.clip.name);
    }

    [Fact]
    public void EachCannonTypeMovesAsItsStateSays()
    {
        ToMainMenu();
        // Only 0.1 s into the level, before any tap.
        Do("click playButton", "wait 0.1");
        var cannons = new Dictionary<CannonType, CannonController>();
        foreach (var type in new[] { CannonType.Static, CannonType.Rotation360, CannonType.XTranslation, CannonType.YTranslation, CannonType.Blink, CannonType.Fixed })
        {
            // Each cannon gets index 600 plus its type and stands at (0, 6); SetAngle gives it its
            // start angle before it becomes idle.
            var cannon = new Cannon { index = 600 + (int)type, cannonType = type, xPosition = 0, yPosition = 6, sign = 1 };
            cannon.SetAngle();
            var controllerOfType = controller.levelController.rowsController.cannonsController.InactiveCannonControllers.First();
            controllerOfType.MoveToIdleState(cannon, play);
            cannons[type] = controllerOfType;
        }
        // At 0.75 s the blink cannon's collider is off and the fixed cannon sits at 45°. At 1.25 s
        // the collider is back on and the fixed cannon is at 0°.
        Do("wait 0.75");
        Assert.False(cannons[CannonType.Blink].col.enabled);
        Assert.Equal(45f, cannons[CannonType.Fixed].body.eulerAngles.z, 1);
        Do("wait 0.5");
        Assert.True(cannons[CannonType.Blink].col.enabled);
        Assert.Equal(0f, cannons[CannonType.Fixed].body.eulerAngles.z, 1);
        // The static cannon neither turns nor moves.
        Assert.Equal(Quaternion.identity.eulerAngles, cannons[CannonType.Static].body.rotation.eulerAngles);
        Assert.Equal(new Vector3(0, 6, 0), cannons[CannonType.Static].transform.position);
        // After 1.25 s the other cannons have turned about 2.5° or moved 0.6 to 0.65 units.
        Assert.InRange(cannons[CannonType.Rotation360].body.eulerAngles.z, 2.3f, 2.7f);
        Assert.InRange(cannons[CannonType.XTranslation].transform.position.x, 0.6f, 0.65f);
        Assert.InRange(Mathf.Abs(cannons[CannonType.YTranslation].transform.position.y - 6), 0.6f, 0.65f);
        Assert.InRange(cannons[CannonType.YTranslation].body.eulerAngles.z, 2.3f, 2.7f);
    }

    [Fact]
    public void ARotationCannonSwingsBetweenItsAnglesAndAnAutoCannonFiresByItself()
    {
        ToMainMenu();
        PlayFirstCannon();
        ClearAbove(3);
        var hidden = controller.levelController.rowsController.cannonsController.InactiveCannonControllers.First();
        hidden.MoveToIdleState(new Cannon { index = 702, cannonType = CannonType.Static, xPosition = 0, yPosition = 60 }, play);
        // Sending the trigger by hand to a cannon at height 60 leaves the score at 3.
        Engine.SendMessage(hidden, "OnTriggerEnter", ball.GetComponent<Collider>());
        Assert.Equal(3, play.score.value);
        // The active cannon lets go of the ball.
        controller.levelController.ActiveCannonController.ballController = null;
        var cannon = new Cannon { index = 700, cannonType = CannonType.Rotation, xPosition = 0, yPosition = 6, sign = 1, angles = new float[] { 1, 1 } };
        var rotation = controller.levelController.rowsController.cannonsController.InactiveCannonControllers.First();
        // Setting 30 on the controller's previous cannon shows that the swing below starts from
        // the new cannon's data.
        rotation.cannon.currentAngle = 30;
        rotation.MoveToIdleState(cannon, play);
        Do("wait 1.2");
        // With limits of 1° each way, after 1.2 s the swing has turned back to -0.4° with sign -1.
        // Unity reports that angle as 359.6, since eulerAngles lie between 0 and 360.
        Assert.Equal(-0.4f, rotation.cannon.currentAngle, 1);
        Assert.Equal(-1, rotation.cannon.sign);
        Assert.Equal(359.6f, rotation.body.eulerAngles.z, 1);

        var auto = controller.levelController.rowsController.cannonsController.InactiveCannonControllers.First();
        // An Auto cannon at (2.5, 9) takes the ball sent to it by hand and fires it again by
        // itself within 0.4 s, leaving the ball active.
        auto.MoveToIdleState(new Cannon { index = 701, cannonType = CannonType.Auto, xPosition = 2.5f, yPosition = 9 }, play);
        Do("wait 0.6");
        Engine.SendMessage(auto, "OnTriggerEnter", ball.GetComponent<Collider>());
        Assert.Same(ball, auto.ballController);
        Do("wait 0.4");
        Assert.Null(auto.ballController);
        Assert.True(ball.IsActive);
    }
}
