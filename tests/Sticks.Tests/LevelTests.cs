using System;
using System.Collections.Generic;
using System.Linq;
using Puzzle;
using Xunit;

namespace Sticks.Tests
{
    public class LevelTests
    {
        [Fact]
        public void LevelOneDealsFiveSticksOfSizeThreeHundredAndNoBonus()
        {
            Game.GetInstance().Level = 1;

            List<Piece> deal = Game.GetInstance().GetCurrentLevel().GeneratePolySchedule();

            Assert.Equal(5, deal.Count);
            Assert.All(deal, p => Assert.Equal((ShapeKind.Stick, 300, 300, 1), (p.Type(), p.Size, p.ShapeScore(), p.Count)));
        }

        [Fact]
        public void LevelTwoDealsElevenPiecesEachCountingOneInRandomOrder()
        {
            Game.GetInstance().Level = 2;
            Board level = Game.GetInstance().GetCurrentLevel();

            List<Piece> deal = level.GeneratePolySchedule();

            Assert.Equal(11, deal.Count);
            Assert.All(deal, p => Assert.Equal(1, p.Count));
            Assert.Equal(5, deal.Count(p => p.Type() == ShapeKind.Stick && p.Size == 300 && p.ShapeScore() == 300));
            Assert.Equal(5, deal.Count(p => p.Type() == ShapeKind.Stick && p.Size == 250 && p.ShapeScore() == 250));
            Assert.Equal(1, deal.Count(p => p.Type() == ShapeKind.Bonus && p.ShapeScore() == 400));
            HashSet<string> orders = new HashSet<string>(Enumerable.Range(0, 20)
                .Select(_ => string.Join(",", level.GeneratePolySchedule().Select(p => p.Size))));
            Assert.True(orders.Count > 1);
        }

        [Fact]
        public void TheTimeLimitIsTheTablesResetOnALevelChangeAndLevelsPastItReuseItsLastEntry()
        {
            Stage.Start();
            Game.GetInstance().Start();
            Stage.Pump(() => Game.GetInstance().TimeLeft.TotalSeconds < 29.9);
            Game.GetInstance().Stop();

            Game.GetInstance().Level = 8;
            Assert.Equal(40, Game.GetInstance().GetCurrentLevel().GetTimeLimit());
            Assert.Equal(TimeSpan.FromSeconds(40), Game.GetInstance().TimeLeft);

            Game.GetInstance().Level = 25;
            Assert.Equal(90, Game.GetInstance().GetCurrentLevel().GetTimeLimit());
            Assert.Equal(LevelCatalog.Levels.Last().Pieces.Length, Game.GetInstance().GetCurrentLevel().Pieces.Length);
        }
    }
}
