using Clue_CS2022;
using Xunit;

namespace Clue.Tests
{
    public class StartTests
    {
        [Fact]
        public void Start_InitialisesAndShowsTheIntroduction()
        {
            Game.Run(() =>
            {
                Game.Start();
                Assert.Equal(enuMode.animateIntroduction, Game.Mode);
            });
        }
    }
}
