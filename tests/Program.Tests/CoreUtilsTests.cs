/*
 * Tests the time formatting, the index wrapping and the S8Linq Max/Min helpers as plain function
 * calls. The engine is reset in the constructor because the class shares the "Engine" collection.
 */
using Belsavel.Core;
using Belsavel.S8Linq;
using Xunit;

[Collection("Engine")]
public class CoreUtilsTests
{
    public CoreUtilsTests()
    {
        // xUnit makes a new instance for each test, so each test starts from a reset engine.
        UnityEngine.Engine.Reset();
    }

    /// <summary>
    /// Negative input shows as zero. Only the two largest units are shown: 104459 s is 1 day, 5
    /// hours and 59 s, so it shows as "01d 05h".
    /// </summary>
    [Theory]
    [InlineData(-5, "00m 00s")]
    [InlineData(59, "00m 59s")]
    [InlineData(3599, "59m 59s")]
    [InlineData(3600, "01h 00m")]
    [InlineData(86399, "23h 59m")]
    [InlineData(86400 + 5 * 3600 + 59, "01d 05h")]
    public void TwoDigitDHMSShowsTheTwoLargestUnits(long seconds, string expected)
    {
        Assert.Equal(expected, TimeUtils.FormatTwoDigitDHMSString(seconds));
    }

    /// <summary>
    /// Only the two largest units are shown: 3659 s shows as "1h", so its 59 seconds are lost.
    /// </summary>
    [Theory]
    [InlineData(59, "59s")]
    [InlineData(60, "1m")]
    [InlineData(150, "2m 30s")]
    [InlineData(3600 + 59, "1h")]
    [InlineData(2 * 86400 + 3 * 3600, "2d 3h")]
    public void ShortTimeStringDropsAZeroSecondUnit(long seconds, string expected)
    {
        Assert.Equal(expected, TimeUtils.FormatShortTimeString(seconds));
    }

    /// <summary>
    /// max is exclusive: 3 in [0,3) wraps to 0 and −1 wraps to 2. The empty range 0,0 gives 0.
    /// </summary>
    [Theory]
    [InlineData(3, 0, 3, 0)]
    [InlineData(-1, 0, 3, 2)]
    [InlineData(1, 0, 0, 0)]
    public void WrapKeepsAnIndexInsideTheRange(int value, int min, int max, int expected)
    {
        Assert.Equal(expected, MathUtils.Wrap(value, min, max));
    }

    [Fact]
    public void S8LinqMaxAndMinReturnTheFirstBestElement()
    {
        string[] words = { "bb", "a", "cc" };
        // Max with a selector returns the element itself: "bb" and "cc" tie at length 2, and the
        // first one wins.
        Assert.Equal("bb", words.Max(w => w.Length));
        Assert.Equal("a", words.Min((x, y) => x.Length.CompareTo(y.Length)));
        // On an empty sequence, Min throws InvalidOperationException rather than returning a
        // default.
        Assert.Throws<System.InvalidOperationException>(() => new string[0].Min((x, y) => 0));
    }
}
