using UnityEngine;
using Xunit;
using Xunit.Abstractions;

namespace Tests
{
    public class SelectTests : EngineTest
    {
        readonly ITestOutputHelper output;
        public SelectTests(ITestOutputHelper output) { this.output = output; }

        [Fact]
        public void Scratch()
        {
            Application.logMessageReceivedThreaded += (c, s, t) => { output.WriteLine(Time.time + " " + c + (t == LogType.Exception ? s : "")); };
            Load("Select");
            Do("click OpenFreeCard", "wait 0.5", "click WatchAd", "wait 1.1");
            output.WriteLine("close at " + Time.time);
            Do("click CloseFreeCard");
            output.WriteLine("after at " + Time.time);
            Do("wait 2");
        }
    }
}
