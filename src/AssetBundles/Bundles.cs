namespace AssetBundles
{
    /// <summary>
    /// The asset bundles the game reads. A bundle's name is its type in lower case, for example
    /// FORCE is "force"; the server lists these names in its manifest.
    /// </summary>
    public class Bundles
    {
        public enum TYPE
        {
            ANIMATION,
            AVATAR,
            BUFF,
            CHARACTER,
            EFFECT,
            EVENT,
            FACE,
            FORCE,
            HELP,
            HOUSE,
            ICON,
            ITEM,
            LOADING,
            MAP,
            MONSTER,
            NPC,
            OBJECT,
            SCRIPT,
            SERVER,
            SOUND,
        }

        public static string Name(TYPE type)
        {
            return type.ToString().ToLowerInvariant();
        }
    }
}
