/// <summary>
/// Identifies events by consecutive integer values, 0x2711 (10001) through 10013, covering coins,
/// gameplay, skins, music and ads.
/// </summary>
public enum EventName
{
    UpdateCoin = 0x2711
    , GameDistance = 10002
    , GameShootUpdate = 10003
    , GameScore = 10004
    , GameLife = 10005
    , GameSpeedPress = 10006
    , UpdatePlayerSkin = 10007
    , UpdateBulletSkin = 10008
    , MusicUpdate = 10009
    , AdMoiveEnd = 10010
    , AdClose = 10011
    , AdClick = 10012
    , AdImpressed = 10013
}
