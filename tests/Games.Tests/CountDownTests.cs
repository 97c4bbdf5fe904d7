using AlriDex.Adapters;
using AlriDex.Utils;
using UnityStandIn;
using Xunit;

namespace Games.Tests
{
    public class CountDownTests : StandInTestBase
    {
        [Fact]
        public void CountDownFinishesAfterItsDurationOnTheGameClock()
        {
            Engine.Run(5);
            var countDown = new CountDown(1.0f, new UnityTimeProvider());
            Assert.False(countDown.Finished());
            Assert.Equal(1000, countDown.TimeLeftMs());

            countDown.Start();
            Engine.RunFor(0.5f);
            Assert.False(countDown.Finished());
            Assert.InRange(countDown.TimeLeftMs(), 400, 600);

            // Together with the earlier 0.5 s this gives 1.1 s of game time, past the 1.0 s
            // duration.
            Engine.RunFor(0.6f);
            Assert.True(countDown.Finished());
            Assert.Equal(0, countDown.TimeLeftMs());

            countDown.Reset();
            Assert.False(countDown.Finished());
        }
    }
}
