namespace Host
{
    /// <summary>The prefabs the menu loads from Resources.</summary>
    public static class MenuPrefabs
    {
        public static void Register()
        {
        }
    }
}
