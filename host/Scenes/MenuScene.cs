namespace Host
{
    /// <summary>"MenuScene": the title, the map and missions, the shops and the settings.</summary>
    public static class MenuScene
    {
        public static void Build()
        {
        }
    }
}
