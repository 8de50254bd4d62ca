/*
 * Draws a dark outline behind a TextMesh using four child TextMesh copies. Awake creates the
 * copies with the parent's material and sorting layer. Each LateUpdate mirrors the parent's text
 * settings onto them and places each one a few screen pixels up, down, right or left of the
 * parent's screen position, in world space. OnDestroy stops the updates and destroys the children.
 */
using UnityEngine;
using System;

public class TextMeshOutline : MonoBehaviour
{
	private static int					MAX_OUTLINE_COUNT = 4;
	
	private TextMesh					_textMesh;
	private MeshRenderer				_meshRenderer;
	private bool						isDead;
	private Transform					_transform;
	
	public float						pixelSize = 1f;
	public int							doubleResolution = 1024;
	
	private GameObject[]	outline = new GameObject[MAX_OUTLINE_COUNT];
	private TextMesh[]		otherMesh = new TextMesh[MAX_OUTLINE_COUNT];
	private MeshRenderer[]	otherRenderer = new MeshRenderer[MAX_OUTLINE_COUNT];
	public bool				resolutionDependant;

	private void Awake()
	{
		isDead			= false;
		_textMesh		= GetComponent<TextMesh>();
		_meshRenderer	= GetComponent<MeshRenderer>();
		_transform		= GetComponent<Transform>();
		for ( int i = 0; i < MAX_OUTLINE_COUNT; ++i )
		{
			// TextMesh needs a MeshRenderer, which the next lines read from the same object.
			outline[ i ]		= new GameObject( "outline", new System.Type[] { typeof( TextMesh ) } );
			outline[ i ].transform.parent	= _transform;
			outline[ i ].transform.localScale = new Vector3( 1f, 1f, 1f );
			otherMesh[ i ]		= outline[ i ].GetComponent<TextMesh>();

			MeshRenderer renderer			= otherRenderer[ i ] = outline[ i ].GetComponent<MeshRenderer>();
			renderer.material				= _meshRenderer.sharedMaterial;
			renderer.shadowCastingMode		= UnityEngine.Rendering.ShadowCastingMode.Off;
			renderer.receiveShadows			= false;
			renderer.sortingLayerID			= _meshRenderer.sortingLayerID;
			renderer.sortingLayerName		= _meshRenderer.sortingLayerName;

		}
	}
	
	private void LateUpdate()
	{
		if ( isDead )
		{
			return;
		}
		
		// Works from the main camera, converting to screen space and back so the offset is in
		// pixels whatever the distance.
		Vector3 posScreen = Camera.main.WorldToScreenPoint( _transform.position );

		// Loops over the transform's child count and indexes the four arrays by i.
		for ( int i = 0, count = _transform.childCount; i < count; ++i )
		{
			TextMesh mesh	= otherMesh[ i ];
			// Outline colour is fixed black at 0.8 alpha, not taken from the parent.
			mesh.color		= new Color( 0, 0, 0, 0.8f );
			mesh.text		= _textMesh.text;
			mesh.alignment	= _textMesh.alignment;
			mesh.anchor		= _textMesh.anchor;
			mesh.characterSize	= _textMesh.characterSize;
			mesh.font		= _textMesh.font;
			mesh.fontSize	= _textMesh.fontSize;
			mesh.fontStyle	= _textMesh.fontStyle;
			mesh.richText	= _textMesh.richText;
			mesh.tabSize	= _textMesh.tabSize;
			mesh.lineSpacing = _textMesh.lineSpacing;
			mesh.offsetZ	= _textMesh.offsetZ;

			// For example, with pixelSize 1 and a 2048-wide screen above doubleResolution 1024,
			// the offset becomes 2 pixels; otherwise it is 1.
			bool doResDependentOfset = ( resolutionDependant && ( Screen.width > doubleResolution || Screen.height > doubleResolution ) );

			Vector3 newPos	= ( GetOffset( i ) * ( doResDependentOfset ? 2f * pixelSize : pixelSize ) );
			Vector3 newWorldPos = Camera.main.ScreenToWorldPoint( posScreen + newPos );

			mesh.transform.position = newWorldPos;
		}
	}

	private void OnDestroy()
	{
		// Set first so LateUpdate skips the children being destroyed.
		isDead = true;
		
		for ( int i = 0; i < transform.childCount; ++i )
        {
			GameObject obj = transform.GetChild( i ).gameObject;

			GameObject.Destroy( obj );
		}

		GameObject.Destroy( this );
	}
	
	/// <summary>
	/// The z of 0.005 is added to the screen point's camera distance, putting each copy slightly
	/// farther from the camera than the text. Since i % 4 is between 0 and 3, only the first four
	/// cases are returned.
	/// </summary>
	private Vector3 GetOffset( int i )
	{		
		switch ( i % MAX_OUTLINE_COUNT )
		{
		case 0:
			return new Vector3( 0, 1, 0.005f );
		case 1:
			return new Vector3( 0, -1, 0.005f );
		case 2:
			return new Vector3( 1, 0f, 0.005f );
		case 3:
			return new Vector3( -1, 0, 0.005f );
		case 4:
			return new Vector3( 1, 1, 0.005f );
		case 5:
			return new Vector3( 1, -1, 0.005f );
		case 6:
			return new Vector3( -1, -1, 0.005f );
		case 7:
			return new Vector3( -1, 1, 0.005f );
		default:
			return Vector3.zero;
		}
	}
}
