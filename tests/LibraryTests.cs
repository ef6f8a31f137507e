/*
 * Checks three libraries on their own: NumberConverter's shortening of big integers, two JSON
 * sample routines, and RSG promise chaining with Promise.All. Each instance owns a World, so every
 * test starts with cleared statics and its own save folder, and Dispose tears that down.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Numerics;
using RenleRa.Json.Examples;
using RSG;
using Xunit;

namespace Tests
{
    /// <summary>The number format, the JSON samples and the promises as the SpitfireApi callers chain them.</summary>
    public class LibraryTests : IDisposable
    {
        readonly World _world = new World();

        public void Dispose() { _world.Dispose(); }

        /// <summary>
        /// Per these cases, up to four digits show unchanged. Larger values keep four digits, cut
        /// rather than rounded, so 123456 gives 123.4K. A value one digit longer than the largest
        /// case gives ERROR, and negatives are not shortened.
        /// </summary>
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
            // The samples are checked only through the lines they write to the Unity log, which
            // World stores as type plus message.
            Assert.Contains("Log: 4", _world.Log);
            Assert.Contains("Log: Simple Object", _world.Log);
        }

        /// <summary>The promise cases that no SpitfireApi caller's test takes.</summary>
        [Fact]
        public void InnerRejectionReachesTheOuterCatchAndAllRejectsOnce()
        {
            var errors = new List<string>();
            var working = new Promise<int>();
            working.Then(v => Promise<string>.Rejected(new Exception("x")).Catch(e => { }).Then(s => s + v))
                .Catch(e => errors.Add("inner " + e.Message));
            working.Resolve(3);

            var c = new Promise<int>();
            var d = new Promise<int>();
            Promise<int>.All(new IPromise<int>[] { c, d }).Catch(e => errors.Add(e.Message));
            c.Reject(new Exception("c"));
            d.Reject(new Exception("d"));
            // The inner Catch does not stop the rejection, so "inner x" is recorded. All reports
            // only the first rejection, c, and not the later one from d.
            Assert.Equal(new[] { "inner x", "c" }, errors);
        }
    }
}
