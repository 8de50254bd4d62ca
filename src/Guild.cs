/*
 * Provides a lazily created shared Guild object. It holds an entrance-type field and sprite
 * helpers for themes and furniture.
 */
using UnityEngine;

public class Guild
{
    public static Guild Instance
    {
        get
        {
            if( _instance == null )         _instance = new Guild();

            return _instance;
        }
    }

    /// <summary>
    /// Meant to hold one of the GUILD_ENTRANCE_TYPE values below; this class never reads or writes
    /// it.
    /// </summary>
    public int nGuldEntrance;

    public const int GUILD_ENTRANCE_TYPE_NONE = 0;
    public const int GUILD_ENTRANCE_TYPE_MYGUILD = 1;
    public const int GUILD_ENTRANCE_TYPE_VISITGUILD_TOWN = 2;
    public const int GUILD_ENTRANCE_TYPE_VISITGUILD_GUILD = 3;

    public Guild()
    {

    }

    static Guild _instance;

    public void SetTheme_Sprite( CSprite pSpr, int nTheme )
    {
        SpriteLoader.LoadSprite( pSpr, AssetBundles.Bundles.Name( AssetBundles.Bundles.TYPE.OBJECT ), "msd_y_050", string.Format( "y_050_{0}", nTheme ) );
    }

    public void SetFurniture_Sprite( CSprite pSpr, int nFurniture )
    {
        // The key and type are read through the code that Util.GetCode builds from table 25,
        // sub-table 1 and the index. The type then picks both the bundle and the name pattern:
        // type 1 and key 4 give "y_053_4" in "msd_y_053".
        int nRealCode = Util.GetCode( 25, 1, nFurniture );

        int nKey = DataUtil.GetInfo( nRealCode, 0 );
        int nType = DataUtil.GetInfo( nRealCode, 1 );

        string sTemp = GetFurnitureImgId( nType );

        SpriteLoader.LoadSprite( pSpr, AssetBundles.Bundles.Name( AssetBundles.Bundles.TYPE.OBJECT ), string.Format( "msd_y_{0:D3}", 52 + nType ), string.Format( sTemp, nKey ) );
    }

    string[] pFurnitureImgId = { "y_052_{0}", "y_053_{0}", "y_054_{0}", "y_055_{0}", "y_056_{0}", "y_057_{0}" };

    public string GetFurnitureImgId( int nType )
    {
        // Valid types are 0 to 5; any other value throws IndexOutOfRangeException.
        return pFurnitureImgId[nType];
    }
}
