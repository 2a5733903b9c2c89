namespace PixelEngine
{
    // The store the game was built for; no store is here.
    public static class AppStore
    {
        public static EAppStore StoreType = EAppStore.None;
    }
}
