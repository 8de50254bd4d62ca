/*
 * Camera view with an opaque black background. Each frame it spawns dust at a random point within
 * 800 by 480, steps the shared particle system, and draws the particles into its camera's layer.
 * The particles are reset when this object is destroyed.
 */
using UnityEngine;
using CodeStage.AntiCheat.ObscuredTypes;

public class DustRawImage : BaseRawImage
{
	Particle cParticle;
	CPoint pParticlePos = new CPoint();

    public override void Awake()
    {
        base.Awake();
        cParticle = Particle.Instance;
        _RawImage.material = _ScreenMaterial;
        CameraBG = new Color(0f, 0f, 0f, 1f);
    }

    void Update()
    {
        _OnProcess();
        _OnDraw();

    }

    void _OnProcess()
    {
        Util.SetPoint(pParticlePos,(int) Util.Rand (0,800),(int) Util.Rand (0,480));
        cParticle.SetParticle (GameGlobal.m_pCommonSpr, 30,0,3,6,pParticlePos,10,1,3, -0.07);
		cParticle.Particle_Proc();
    }

    void _OnDraw()
    {

        // Particles keep advancing in _OnProcess even before a camera exists; only the drawing is
        // skipped.
        if (_Camera == null) return;
        // set variables
        int nPosX = CONFIG._SCREEN_WIDTH / 2;
        int nPosY = CONFIG._SCREEN_HEIGHT / 2;

        // change layer
        RenderManager.RawImageOn(_Camera.Layer, true);

        // Both offsets are minus half the configured screen size; for an 800 by 480 config, that
        // gives -400 and -240.
        cParticle.DrawDustPaticle(-nPosX, -nPosY);

        // chagne layer
        RenderManager.RawImageOff();
    }

	void OnDestroy()
	{
		cParticle.Set_Particle_Reset();
	}
}
