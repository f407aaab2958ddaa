// Stand-in for the GameAnalytics SDK: design events are written to the console instead of being sent.
namespace GameAnalyticsSDK
{
    public static class GameAnalytics
    {
        public static void NewDesignEvent(string eventName) => System.Console.WriteLine("GameAnalytics design event " + eventName);
    }
}
