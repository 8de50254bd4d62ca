/*
 * Parses a packed binary sprite description into a CSprite. It reads a header of sizes, then
 * single frames cut from a texture grid, then multi-part compositions. Next come animations, each
 * frame carrying render, state, action and effect data plus touch rectangles, and finally an
 * action table. LoadFace and the bundle LoadSprite fetch the bytes as a TextAsset, call
 * _LoadSprite and may load a texture into pImg[0]. Reading is strictly sequential through one
 * shared cursor, so the order of reads in _LoadSprite must match the data byte for byte.
 */
using UnityEngine;

public class SpriteLoader
{
    /// <summary>
    /// This many group-frame slots are reset for each animation.
    /// </summary>
    public const int MAX_GROUPFRAME_COUNT = 6;
    //인물상을 로드한다.
    public static void LoadFace(CSprite spr, int no)
    {
        // Face numbers are padded to three digits: face 7 reads "msd_face_007" and textures from
        // "face_007". Missing data returns before any texture load.
        TextAsset sprAsset = AssetBundles.AssetBundleManager.LoadAssetSync<TextAsset>(AssetBundles.Bundles.Name(AssetBundles.Bundles.TYPE.FACE), string.Format("msd_face_{0:D3}", no));
        if(sprAsset == null)
            return;
        
        _LoadSprite(spr, sprAsset.bytes);
        
        TextureLoader.Load(spr.pImg[0], AssetBundles.Bundles.Name(AssetBundles.Bundles.TYPE.FACE), string.Format("face_{0:D3}", no));
    }
    
    //주어진 리소스 이름과 썸네일이 번들로 된것을 초기화 한다.
    public static void LoadSprite(CSprite spr, string bundleName, string bytesName, string imgName=null)
    {
        TextAsset sprAsset = AssetBundles.AssetBundleManager.LoadAssetSync<TextAsset>(bundleName, bytesName);
        if(sprAsset == null)
            return;
        
        _LoadSprite(spr, sprAsset.bytes);
        
        // A texture is loaded only when a name is given; CharacterLoader passes none and loads its
        // textures itself.
        if(imgName != null)
        {
            TextureLoader.Load(spr.pImg[0], bundleName, imgName);
        }
    }
    
    //주어진 리소스와 dat파일을 초기화 한다.
    public static void LoadSprite(CSprite pSpr, byte[] pData)
    {
        _LoadSprite(pSpr, pData);
    }
    
    /// <summary>
    /// The one-element array acts as a cursor passed by reference. Each ByteUtil.ToShort call and
    /// each _Skip[0]++ advances it past the field just read, and the Memset at the start of a parse
    /// sets it back to 0.
    /// </summary>
    private static int[] _Skip = new int[1];
    
    
    static void _LoadSprite(CSprite pSpr, byte[] pData)
    {
        int i, j;
        int nActCnt;
        
        Util.Memset(_Skip, 0);
        
        // Costume effect defaults: no wing, direction 0, not drawn.
        pSpr.pCostumeEffect.nWing = -1;
        pSpr.pCostumeEffect.nDir = 0;
        pSpr.pCostumeEffect.bDraw = false;
        
        // The header is seven shorts in this order: image size, cell size, then the single, multi
        // and animation counts.
        pSpr.nImgWidth = ByteUtil.ToShort(pData, _Skip);
        pSpr.nImgHeight = ByteUtil.ToShort(pData, _Skip);
        pSpr.nCropWidth = ByteUtil.ToShort(pData, _Skip);
        pSpr.nCropHeight = ByteUtil.ToShort(pData, _Skip);
        pSpr.nSingle = ByteUtil.ToShort(pData, _Skip);
        pSpr.nMulti = ByteUtil.ToShort(pData, _Skip);
        pSpr.nAni = ByteUtil.ToShort(pData, _Skip);
        
        pSpr.pSSpr = new CSingleSpr[pSpr.nSingle];
        for (i = 0; i < pSpr.nSingle; i++)
        {
            CSingleSpr pSsp = pSpr.pSSpr[i] = new CSingleSpr();
            
            int X = ByteUtil.ToShort(pData, _Skip);
            int Y = ByteUtil.ToShort(pData, _Skip);
            // Masking with cell size minus one gives the offset inside a cell only when cell sizes
            // are powers of two. With cells 64 wide and high, image width 256, X=130 and Y=70:
            // nStX=2, nStY=6, and nIndex=(70/64)*(256/64)+130/64=1*4+2=6, a row-major cell number.
            pSsp.nStX = (X & (pSpr.nCropWidth - 1));
            pSsp.nStY = (Y & (pSpr.nCropHeight - 1));
            pSsp.nIndex = ((Y/pSpr.nCropHeight) * (pSpr.nImgWidth/pSpr.nCropWidth)) + (X/pSpr.nCropWidth);
            pSsp.nSingleW = ByteUtil.ToShort(pData, _Skip);
            pSsp.nSingleH = ByteUtil.ToShort(pData, _Skip);
        }
        
        // pMSpr is allocated only when nMulti is positive; otherwise it keeps its earlier value.
        // pSSpr and pSprAni are always reallocated.
        if( pSpr.nMulti > 0 )
            pSpr.pMSpr = new CMultiSpr[pSpr.nMulti];
        
        
        for (i = 0; i < pSpr.nMulti; i++)
        {
            CMultiSpr pMsp = pSpr.pMSpr[i] = new CMultiSpr();
            
            // Part and frame counts are single unsigned bytes, so they range from 0 to 255.
            pMsp.nCnt = nActCnt = (pData[_Skip[0]++] & 0xff);
            
            pMsp.nIndex = new int[nActCnt];
            pMsp.nPosX  = new int[nActCnt];
            pMsp.nPosY  = new int[nActCnt];
            pMsp.pInfoMode = new CInfoMode[nActCnt];
            
            for (j = 0; j < nActCnt; j++)
            {
                pMsp.nIndex[j] = ByteUtil.ToShort(pData, _Skip);
                pMsp.nPosX[j]  = ByteUtil.ToShort(pData, _Skip);
                pMsp.nPosY[j]  = ByteUtil.ToShort(pData, _Skip);
                
                pMsp.pInfoMode[j] = new CInfoMode();
                pMsp.pInfoMode[j].nFlip   = (pData[_Skip[0]++] & 0xff);
                pMsp.pInfoMode[j].nRotate = ByteUtil.ToShort(pData, _Skip);
                pMsp.pInfoMode[j].nZoomX  = ByteUtil.ToShort(pData, _Skip);
                pMsp.pInfoMode[j].nZoomY  = ByteUtil.ToShort(pData, _Skip);
                pMsp.pInfoMode[j].nAlpha  = (pData[_Skip[0]++] & 0xff);
                pMsp.pInfoMode[j].nBlend  = (pData[_Skip[0]++] & 0xff);
            }
        }
        
        pSpr.pSprAni = new CSprAni[pSpr.nAni];
        for (i = 0; i < pSpr.nAni; i++)
        {
            CSprAni pSam = pSpr.pSprAni[i] = new CSprAni();
            
            // An animation with zero frames is one count byte and nothing more, not even a touch
            // count.
            pSam.nCnt = nActCnt = (pData[_Skip[0]++] & 0xff);
            if(nActCnt <= 0)
                continue;
            
            pSam.nIndex = new int[nActCnt];
            pSam.nPosX  = new int[nActCnt];
            pSam.nPosY  = new int[nActCnt];
            pSam.pRect  = new CRect[nActCnt];
            pSam.nMoveX = new int[nActCnt];
            pSam.nMoveY = new int[nActCnt];
            pSam.nRepeatFrame = new int[nActCnt];
            pSam.nGroupFrame = new int[nActCnt];
            pSam.pInfoMode = new CInfoMode[nActCnt];
            pSam.pStateInfo = new CStateInfo[nActCnt];
            pSam.pActionValue = new CActionValue[nActCnt];
            pSam.pEffectGroup = new CEffectGroup[nActCnt];
            
            // pGroupFrame is not allocated here; it must already exist with at least
            // MAX_GROUPFRAME_COUNT entries.
            for (j=0; j<MAX_GROUPFRAME_COUNT; j++)
            {
                pSam.pGroupFrame[j].nRepeatCount = 0;
                pSam.pGroupFrame[j].nStartFrame = -1;
                pSam.pGroupFrame[j].nEndFrame = -1;
            }
            
            int nGroupIdx = 0;
            
            int nMoveX = 0, nMoveY = 0;
            
            for (j = 0; j < nActCnt; j++)
            {
                pSam.nIndex[j] = ByteUtil.ToShort(pData, _Skip);
                pSam.nPosX[j]  = ByteUtil.ToShort(pData, _Skip);
                pSam.nPosY[j]  = ByteUtil.ToShort(pData, _Skip);
                pSam.pRect[j]  = new CRect();
                pSam.pRect[j].left = ByteUtil.ToShort(pData, _Skip);
                pSam.pRect[j].right = ByteUtil.ToShort(pData, _Skip);
                pSam.pRect[j].top = ByteUtil.ToShort(pData, _Skip);
                pSam.pRect[j].bottom = ByteUtil.ToShort(pData, _Skip);
                pSam.nMoveX[j] = ByteUtil.ToShort(pData, _Skip);
                pSam.nMoveY[j] = ByteUtil.ToShort(pData, _Skip);
                // These are running totals of movement up to and including frame j, used below to
                // place non-fixed effects.
                nMoveX += pSam.nMoveX[j];
                nMoveY += pSam.nMoveY[j];
                pSam.nRepeatFrame[j] = (pData[_Skip[0]++] & 0xff);
                pSam.nGroupFrame[j] = (pData[_Skip[0]++] & 0xff);

                // A frame value other than 1 opens a group if none is open and stores the value as
                // its repeat count; a value of 1 closes the open group at the previous frame. For
                // values 1,3,3,1,2,1 this gives group 0 from frame 1 to 2 repeating 3 times and
                // group 1 from frame 4 to 4 repeating 2 times. A group still open after the last
                // frame keeps end -1.
                if (pSam.nGroupFrame[j] != 0x01)
                {
                    if (pSam.pGroupFrame[nGroupIdx].nStartFrame < 0)
                    {
                        pSam.pGroupFrame[nGroupIdx].nRepeatCount = pSam.nGroupFrame[j];
                        pSam.pGroupFrame[nGroupIdx].nStartFrame = j;
                    }
                }
                else
                {
                    if (pSam.pGroupFrame[nGroupIdx].nStartFrame >= 0)
                    {
                        pSam.pGroupFrame[nGroupIdx].nEndFrame = (j - 1);
                        nGroupIdx++;
                    }
                }

                pSam.pInfoMode[j] = new CInfoMode();                
                pSam.pInfoMode[j].nFlip = (pData[_Skip[0]++] & 0xff);
                pSam.pInfoMode[j].nRotate = ByteUtil.ToShort(pData, _Skip);
                pSam.pInfoMode[j].nZoomX = ByteUtil.ToShort(pData, _Skip);
                pSam.pInfoMode[j].nZoomY = ByteUtil.ToShort(pData, _Skip);
                pSam.pInfoMode[j].nAlpha = (pData[_Skip[0]++] & 0xff);
                // Animation frames carry no blend byte, unlike multi-part entries, so blend is set
                // to 0.
                pSam.pInfoMode[j].nBlend = 0;
                
                pSam.pStateInfo[j] = new CStateInfo();
                pSam.pStateInfo[j].nPass = (pData[_Skip[0]++] & 0xff);
                pSam.pStateInfo[j].nGod = (pData[_Skip[0]++] & 0xff);
                pSam.pStateInfo[j].nSuper = (pData[_Skip[0]++] & 0xff);
                pSam.pStateInfo[j].nShake = (pData[_Skip[0]++] & 0xff);
                
                pSam.pActionValue[j] = new CActionValue();
                pSam.pActionValue[j].nAtkFrame = (pData[_Skip[0]++] & 0xff);
                pSam.pActionValue[j].nBlow = ByteUtil.ToShort(pData, _Skip);
                pSam.pActionValue[j].nKnock = ByteUtil.ToShort(pData, _Skip);
                pSam.pActionValue[j].nUpper = ByteUtil.ToShort(pData, _Skip);
                pSam.pActionValue[j].nPull = ByteUtil.ToShort(pData, _Skip);
                // The special action fields are not in the data and start at zero.
                pSam.pActionValue[j].nSpecialAction = 0;
                pSam.pActionValue[j].nSpecialTime = 0;
                
                //보충
                pSam.pEffectGroup[j] = new CEffectGroup();
                pSam.pEffectGroup[j].nBackCount = (pData[_Skip[0]++] & 0xff);
                pSam.pEffectGroup[j].nFrontCount = (pData[_Skip[0]++] & 0xff);
                
                // Back and front effects share one array of nBackCount+nFrontCount entries; with a
                // total of zero, pEffectInfo is not allocated.
                int nCount = pSam.pEffectGroup[j].nBackCount + pSam.pEffectGroup[j].nFrontCount;
                if (nCount > 0)
                    pSam.pEffectGroup[j].pEffectInfo = new CEffectInfo[nCount];
                
                for (int k=0; k<nCount; k++)
                {
                    CEffectInfo pEffect = pSam.pEffectGroup[j].pEffectInfo[k] = new CEffectInfo();
                    pEffect.nAniNo = ByteUtil.ToShort(pData, _Skip);
                    pEffect.nFixed = (pData[_Skip[0]++] & 0xff);
                    pEffect.nLayer = (pData[_Skip[0]++] & 0xff);
                    pEffect.nShoot = (pData[_Skip[0]++] & 0xff);
                    
                    // When nFixed is 0, the stored position is shifted back by the movement
                    // accumulated so far: stored x 40 with a total move of 15 gives 25. Any other
                    // value uses the position as stored.
                    if (pEffect.nFixed == 0x00)
                    {
                        pEffect.ptPos.x = ByteUtil.ToShort(pData, _Skip) - nMoveX;
                        pEffect.ptPos.y = ByteUtil.ToShort(pData, _Skip) - nMoveY;
                    }
                    else
                    {
                        pEffect.ptPos.x = ByteUtil.ToShort(pData, _Skip);;
                        pEffect.ptPos.y = ByteUtil.ToShort(pData, _Skip);;
                    }
                    
                    pEffect.nFrame = (pData[_Skip[0]++] & 0xff);
                }
            }
            
            // The touch count follows all the frames; a count of zero leaves rtTouch unallocated.
            pSam.nTouch = nActCnt = (pData[_Skip[0]++] & 0xff);
            
            if(nActCnt <= 0)
                continue;
            
            pSam.rtTouch = new CTouchRect[nActCnt];
            for (j = 0; j < nActCnt; j++)
            {
                pSam.rtTouch[j] = new CTouchRect();
                pSam.rtTouch[j].nMode = 0;
                pSam.rtTouch[j].rt.left = ByteUtil.ToShort(pData, _Skip);	// 보충
                pSam.rtTouch[j].rt.top = ByteUtil.ToShort(pData, _Skip);
                // The data stores left, top, width and height, and right and bottom are derived:
                // left 10 with width 20 gives right 30.
                pSam.rtTouch[j].rt.right = (pSam.rtTouch[j].rt.left + ByteUtil.ToShort(pData, _Skip));
                pSam.rtTouch[j].rt.bottom = (pSam.rtTouch[j].rt.top + ByteUtil.ToShort(pData, _Skip));
            }
        }
        
        // The trailing action table is nSprSetCnt times nEvent single bytes; for example, 3 sets
        // with 4 events read 12 bytes.
        pSpr.nSprSetCnt = (pData[_Skip[0]++] & 0xff);
        pSpr.nEvent = (pData[_Skip[0]++] & 0xff);
        
        nActCnt = pSpr.nEvent * pSpr.nSprSetCnt;
        pSpr.nAct = new int[nActCnt];
        for (i = 0; i < nActCnt; i++)
        {
            pSpr.nAct[i] = (pData[_Skip[0]++] & 0xff);
        }
    }
}
