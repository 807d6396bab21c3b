using System.Linq;
using Xunit;

public class TitleTests
{
    [Fact]
    public void StartShowsTheTitleWithItsMusic()
    {
        var s = new Session();
        Assert.Contains("LOADING", s.Play("show UICanvas"));
        string shown = s.Play("wait 4\nshow");
        Assert.Contains("TitlePrefab", shown);
        Assert.Contains("Start off", shown);
        Assert.Contains("Memory off", shown);
        Assert.Contains("BGM playing 001", shown);
        Assert.Empty(s.Errors);
    }
}
