using UnityEngine;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Welnolor.Stars.Tests
{
    public class HudTests
    {
        [Fact]
        public void MoneyCounterRollsOneStepPerPhysicsStep()
        {
            Engine.Reset();
            Global.money = 0;
            Engine.AddScene("Money", () => new GameObject("Money", typeof(Text), typeof(MoneyText)));
            UnityEngine.SceneManagement.SceneManager.LoadScene("Money");
            Engine.Frame();
            Text text = GameObject.Find("Money").GetComponent<Text>();

            Global.money = 3;
            Engine.Run(0.1f);
            Assert.Equal("3", text.text);
            Global.money = 1;
            Engine.Frame();
            Assert.Equal("2", text.text);
            Engine.Frame();
            Engine.Frame();
            Assert.Equal("1", text.text);
            Global.money = 0;
        }
    }
}
