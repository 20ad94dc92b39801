/*
 * Shows a debug GUI that edits the colour properties of a procedural material on the assigned
 * renderer and shows a frame-rate readout. Start caches the material and its property list. OnGUI
 * uses that cache each call to rebuild textures, cycle properties and write slider colours back.
 * Update keeps the frame-rate value that OnGUI prints.
 */
using UnityEngine;

public class SubstanceManager : MonoBehaviour {

	public Renderer m_Renderer;
	
	ProceduralPropertyDescription[] m_Properties;
	ProceduralMaterial m_Substance;
	int m_PropertyIndex;
	Color m_Color;
	bool m_RefreshUpdate;
	
	private int frameCount = 0;
	private float dt = 0.0f;
	private float fps = 0.0f;
	private float updateRate = 4.0f;
	
	// Use this for initialization
	void Start () {
		m_PropertyIndex = 0;

		if( m_Renderer == null )
			return;
		
		// The cast gives null when the shared material is not procedural, and OnGUI then draws
		// nothing.
		m_Substance = m_Renderer.sharedMaterial as ProceduralMaterial;	
		
		if( m_Substance == null )
			return;
		
		// Only the colour properties are kept, as the sliders read and write a colour.
		m_Properties = System.Array.FindAll( m_Substance.GetProceduralPropertyDescriptions(), p => p.type == ProceduralPropertyType.Color3 || p.type == ProceduralPropertyType.Color4 );
		// Seeds the sliders with the first property's current colour.
		m_Color = m_Substance.GetProceduralColor( m_Properties[m_PropertyIndex].name );
	}
	
	
	void OnGUI()
	{
		if ( m_Substance == null || m_Properties == null )
			return;

		if ( GUI.Button( new Rect( 20, 10, 200, 50 ), new GUIContent( "Refresh" ) ) )
		{
			m_Substance.RebuildTextures();
		}
		
		if ( GUI.Button( new Rect( 600, 10, 200, 50 ), new GUIContent( m_RefreshUpdate ? "StopRefreshUpdate" : "StartRefreshUpdate" ) ) )
		{
			m_RefreshUpdate = !m_RefreshUpdate;
		}
		
		// OnGUI can run several times per frame, so the textures may be rebuilt more than once per
		// frame.
		if ( m_RefreshUpdate )
		{
			m_Substance.RebuildTextures();
		}

		if ( GUI.Button( new Rect( 20, 70, 200, 50 ), new GUIContent( "Change Property" ) ) )
		{
			// Wraps around, so with three properties index 2 goes back to 0.
			m_PropertyIndex = ( m_PropertyIndex + 1 ) % m_Properties.Length;
			m_Color = m_Substance.GetProceduralColor( m_Properties[m_PropertyIndex].name );
		}
		
		// Alpha is always 1, and each slider keeps its channel within 0 to 1.
		m_Color = new Color( GUI.HorizontalSlider( new Rect( 100, 140, 100, 10 ), m_Color.r, 0f, 1f ), GUI.HorizontalSlider( new Rect( 100, 210, 100, 10 ), m_Color.g, 0f, 1f ), GUI.HorizontalSlider( new Rect( 100, 280, 100, 10 ), m_Color.b, 0f, 1f ), 1.0f );
		
		m_Substance.SetProceduralColor( m_Properties[m_PropertyIndex].name, m_Color );

		GUI.Label( new Rect( 300, 10, 1000, 50 ), new GUIContent( "Current property : " + m_Properties[m_PropertyIndex].name ) );
		GUI.Label( new Rect( 80, 135, 10, 50 ), new GUIContent( "R" ) );
		GUI.Label( new Rect( 80, 205, 10, 50 ), new GUIContent( "G" ) );
		GUI.Label( new Rect( 80, 275, 10, 50 ), new GUIContent( "B" ) );

		GUI.Label( new Rect( 20, 550, 60, 50 ), new GUIContent( fps.ToString() ) );
	}
	
	void Update()
	{
		frameCount++;
        dt += Time.deltaTime;
        // With updateRate 4, fps refreshes about every 0.25 s. For example, 15 frames over 0.26 s
        // gives about 57.7, and the 0.01 s left over is carried into the next window.
        if (dt > 1.0f / updateRate)
        {
            fps = frameCount / dt;
            frameCount = 0;
            dt -= 1.0f / updateRate;
        }
	}
	
}
