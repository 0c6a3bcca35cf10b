namespace OBTAVEL
{
    /// <summary>
    /// Names of the game's scenes, each equal to its constant's name.
    /// </summary>
    public static class Scenes
    {
        public const string None = "None";
        public const string MainMenu = "MainMenu";
        public const string game = "game";
        public const string RateMeScene = "RateMeScene";
        public const string PurchaseMeNew = "PurchaseMeNew";
        public const string HomeADSBox = "HomeADSBox";
    }
}
