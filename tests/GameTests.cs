// J1-J5 through the Game scene, driven by the host's commands as a player drives it.
using Dalrero.RollingPharaoh;
using UnityEngine;
using Xunit;

namespace Tests
{
    public class GameTests : EngineTest
    {
        /// <summary>
        /// Maps the letters of a move string to button clicks; any other letter throws
        /// KeyNotFoundException.
        /// </summary>
        static readonly Dictionary<char, string> Keys = new Dictionary<char, string>
        {
            { 'U', "click Up" }, { 'D', "click Down" }, { 'L', "click Left" }, { 'R', "click Right" }, { 'S', "click Switch" },
        };

        void Moves(string moves)
        {
            foreach (char move in moves)
            {
                // The 1.5 seconds after each click let the roll finish before the next one, and
                // the final 2 seconds let any death or victory panel appear.
                Do(Keys[move]);
                Wait(1.5f);
            }
            Wait(2f);
        }

        /// <summary>
        /// The active PlayerRoll, which in a split is the half now being moved.
        /// </summary>
        static PlayerRoll Pharaoh => PlayerController.Active;

        [Fact]
        public void J1_PlayingLevelOneToTheGoalWinsWithThreeStarsAndKeepsTheBest()
        {
            Play(1);
            Assert.Equal("4", TextOf("MinStep"));
            // Level 1's minimum is 4 and URRD reaches the goal in 4 rolls, which gives 3 stars and
            // stores 4 as the pass step.
            Moves("URRD");
            Assert.Equal("4", TextOf("RollStep"));
            Assert.True(Active("VictoryPanel") && Active("Star2"));
            Assert.Equal(3, UserData.GetBestStar(1));
            Assert.Equal(4, UserData.GetPassStep(1));
            Assert.Contains("OnVictory 1", Log);
            Do("click ReceiveReward");
            Wait(3f);
            Do("click NextLevel");
            Wait(2f);
            Assert.Equal(2, ClassicalModeOrder.CurLevel);
            // Level 2 starts with the pharaoh on (0,1).
            Assert.Equal(new Coordinate(0, 1), Pharaoh.CoverCoors0);
        }

        [Fact]
        public void J1_SwipesRollAndMoreStepsGiveFewerStars()
        {
            Play(1);
            // The up and down swipes cancel out, so the goal is reached in 6 rolls instead of 4,
            // earning 2 stars.
            Do("swipe up", "swipe down", "swipe up", "swipe right", "swipe right", "swipe down");
            Wait(3f);
            Assert.Equal(2, UserData.GetBestStar(1));
            Assert.Equal("6", TextOf("RollStep"));
        }

        [Theory]
        [InlineData(2)]
        [InlineData(3)]
        [InlineData(4)]
        [InlineData(5)]
        [InlineData(6)]
        [InlineData(7)]
        [InlineData(8)]
        [InlineData(10)]
        public void J2_EachLevelsDevicesLeadItsSolutionToTheGoal(int level)
        {
            Play(level);
            // The solution is read from the PassRoll/<level> text asset as UTF-8 and trimmed of
            // its trailing newline. It uses the same letters as Keys.
            string solution = System.Text.Encoding.UTF8.GetString(Resources.Load<TextAsset>("PassRoll/" + level).bytes).Trim();
            Moves(solution);
            Assert.True(Active("VictoryPanel"), string.Join("\n", Log));
            Assert.Equal(3, UserData.GetBestStar(level));
            // The winning record kept under ServerTests.RecordKey must carry the played moves as
            // rollSteps.
            Assert.Contains("\"rollSteps\":\"" + solution + "\"", PlayerPrefs.GetString(ServerTests.RecordKey));
        }

        [Theory]
        [InlineData(2, "RR", "standing on a fragile tile breaks it")]
        [InlineData(3, "RRR", "a lowered lift is no floor")]
        [InlineData(4, "RR", "lying on a stand switch does not press it")]
        public void J2_DeviceRulesThatKill(int level, string moves, string rule)
        {
            // Each case plays a short path that breaks the rule it names, which must end in death
            // and the die menu.
            Play(level);
            Moves(moves);
            Assert.True(PlayerController.Instance.IsDead, rule);
            Assert.True(Active("DieMenu"), rule);
        }

        [Fact]
        public void J3_DeathThenResurrectWithACardRestoresTheLastPose()
        {
            Play(1);
            // Rolling left from the start leaves the tiles.
            Moves("L");
            Assert.True(Active("DieMenu"));
            Assert.Contains("OnDeath 1", Log);
            Do("click Resurrect");
            Wait(1f);
            Assert.False(PlayerController.Instance.IsDead);
            Assert.False(Active("DieMenu"));
            // Resurrecting puts back the pose from before the fatal roll and costs a card, leaving
            // 9.
            Assert.Equal(new Coordinate(0, 0), Pharaoh.CoverCoors0);
            Assert.Equal("9", TextOf("ResurrectCard"));
            Moves("URRD");
            Assert.True(Active("VictoryPanel"));
        }

        [Fact]
        public void J3_ResurrectByAdCostsNoCardAndRefusingRestarts()
        {
            Play(1);
            Moves("L");
            Do("click ResurrectByAd");
            Wait(2f);
            Assert.False(PlayerController.Instance.IsDead);
            // An ad resurrect leaves the card count at 10.
            Assert.Equal("10", TextOf("ResurrectCard"));
            Moves("L");
            // Refusing a second resurrect restarts the level at step 0.
            Do("click Refuse");
            Wait(2f);
            Assert.False(Active("DieMenu"));
            Assert.Equal("0", TextOf("RollStep"));
            Assert.False(PlayerController.Instance.IsDead);
        }

        [Fact]
        public void J4_UndoTakesBackARollAndTheDevicesItMoved()
        {
            Play(3);
            Moves("RRU");
            Assert.Equal("3", TextOf("RollStep"));
            var lift = (LiftDevice)SceneMap.Instance.GetDevice(new Coordinate(4, 0));
            // On level 3, RRU raises the lift at (4,0), and Undo must lower it again, cut the step
            // count, spend an undo card and restore the standing pose on (3,0).
            Assert.True(lift.CurStatus);
            Do("click Undo");
            Wait(2f);
            Assert.False(lift.CurStatus);
            Assert.Equal("2", TextOf("RollStep"));
            Assert.Equal("9", TextOf("UndoCard"));
            Assert.Equal(PlayerStatus.Standing, Pharaoh.status);
            Assert.Equal(new Coordinate(3, 0), Pharaoh.CoverCoors0);
        }

        [Fact]
        public void RollAndUndoTurnAQuarterWhenTheCurveOvershoots()
        {
            // A roll curve that overshoots a quarter turn before it settles still turns exactly 90°.
            AnimationCurve curve = CurveData.Instance.PlayerRollCurve;
            Keyframe[] keys = curve.keys;
            // The curve overshoots to 1.1 at 0.7 before settling on 1. It is shared, so the
            // finally block restores it for other tests.
            curve.keys = new[] { new Keyframe(), new Keyframe { time = 0.7f, value = 1.1f }, new Keyframe { time = 1f, value = 1f } };
            try
            {
                Play(1);
                Moves("U");
                // After one roll the pharaoh lies down, and its up axis is flat; after Undo it
                // stands again.
                Assert.Equal(0f, Pharaoh.transform.up.y, 3);
                Do("click Undo");
                Wait(2f);
                Assert.Equal(1f, Math.Abs(Pharaoh.transform.up.y), 3);
            }
            finally
            {
                curve.keys = keys;
            }
        }

        [Fact]
        public void J4_UndoTakesBackASplit()
        {
            Play(7);
            // On level 7, RR splits the pharaoh. Undo must make it lie down again and hide the
            // Switch button.
            Moves("RR");
            Assert.Equal(PlayerStatus.Split, Pharaoh.status);
            Do("click Undo");
            Wait(2f);
            Assert.Equal(PlayerStatus.Lying, Pharaoh.status);
            Assert.False(Active("Switch"));
        }

        [Fact]
        public void J5_HintPlaysTheStoredSolutionAndTheVictoryIsNotReported()
        {
            Play(1);
            Moves("U");
            // The hint takes over after a move has already been played, spends one hint card and
            // wins without the victory being reported.
            Do("click Hint");
            Wait(8f);
            Assert.True(Active("VictoryPanel"));
            Assert.Equal("9", TextOf("HintCard"));
            Assert.True(HintManager.HasUseHint);
            Assert.DoesNotContain("OnVictory 1", Log);
        }
    }
}
