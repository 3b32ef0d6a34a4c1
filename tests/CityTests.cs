using Xunit;

public class CityTests : MainCityJobs
{
    public CityTests(StandInServer server) : base(server) { }

    [Fact]
    public void B1_TheMainCityShowsThePlayer()
    {
        Assert.True(Until(() => Label("UICamera/userName") == GameData.GetInstance().NickName), StandInHost.Commands.Show());
    }
}
