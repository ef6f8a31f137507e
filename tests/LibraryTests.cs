using System;
using System.Collections.Generic;
using System.Linq;
using System.Numerics;
using RenleRa.Json.Examples;
using RSG;
using Xunit;

namespace Tests
{
    /// <summary>G17 number format, L1 JSON samples, V6 promises as the SpitfireApi callers chain them.</summary>
    public class LibraryTests : IDisposable
    {
        readonly World _world = new World();

        public void Dispose() { _world.Dispose(); }

        [Theory]
        [InlineData("9999", "9999")]
        [InlineData("10000", "10.00K")]
        [InlineData("123456", "123.4K")]
        [InlineData("1234567", "1.234M")]
        [InlineData("1005000000", "1.005B")]
        [InlineData("999999999999999999999999999999999", "999.9FF")]
        [InlineData("1000000000000000000000000000000000", "ERROR")]
        [InlineData("-50000", "-50000")]
        public void NumbersAreShortenedToFourDigitsAndASuffix(string amount, string shown)
        {
            Assert.Equal(shown, NumberConverter.Convert(BigInteger.Parse(amount)));
        }

        [Fact]
        public void JsonSamplesRoundTrip()
        {
            new JNSimpleObjectSample().Sample();
            new JNBsonSample().Sample();
            Assert.Contains("Log: 4", _world.Log);
            Assert.Contains("Log: Simple Object", _world.Log);
        }

        [Fact]
        public void CatchRunsAndSkipsTheRestOfTheChain()
        {
            var steps = new List<string>();
            var failing = new Promise<int>();
            failing.Then(v => { steps.Add("then"); })
                .Catch(e => steps.Add("catch " + e.Message))
                .Done(v => steps.Add("done"));
            failing.Reject(new Exception("boom"));
            Assert.Equal(new[] { "catch boom" }, steps);

            var working = new Promise<int>();
            working.Then(v => v * 2)
                .Then(v => Promise<string>.Rejected(new Exception("x")).Catch(e => { }).Then(s => s + v))
                .Catch(e => steps.Add("inner " + e.Message));
            working.Resolve(3);
            Assert.Equal("inner x", steps.Last());
        }

        [Fact]
        public void ThenTransformsAndChains()
        {
            string result = null;
            var start = new Promise<int>();
            start.Then(v => v + 1)
                .Then(v => { var inner = new Promise<string>(); inner.Resolve("n=" + v); return (IPromise<string>)inner; })
                .Done(v => result = v);
            start.Resolve(1);
            Assert.Equal("n=2", result);
        }

        [Fact]
        public void AllResolvesInOrderOrRejectsOnce()
        {
            var a = new Promise<int>();
            var b = new Promise<int>();
            IEnumerable<int> values = null;
            Promise<int>.All(new IPromise<int>[] { a, b }).Done(v => values = v);
            b.Resolve(2);
            Assert.Null(values);
            a.Resolve(1);
            Assert.Equal(new[] { 1, 2 }, values);

            var c = new Promise<int>();
            var d = new Promise<int>();
            var errors = new List<string>();
            Promise<int>.All(new IPromise<int>[] { c, d }).Catch(e => errors.Add(e.Message));
            c.Reject(new Exception("c"));
            d.Reject(new Exception("d"));
            Assert.Equal(new[] { "c" }, errors);

            Promise<int>.All(new IPromise<int>[0]).Done(v => values = v);
            Assert.Empty(values);
        }
    }
}
