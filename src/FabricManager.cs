using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Plays the game's sounds and music and keeps a record of what plays: one music at a time until
/// it is stopped or replaced, each effect for m_EffectLength seconds or until it is stopped. The
/// sound device itself is not here, so nothing is heard.
/// </summary>
public class FabricManager : Singleton<FabricManager>
{
    private List<FabricManagerID.Group> m_LoadedBanks = new List<FabricManagerID.Group>();
    private Dictionary<FabricManagerID.SoundEvent, float> m_Playing = new Dictionary<FabricManagerID.SoundEvent, float>();

    public float m_EffectLength = 1.0f;
    private FabricManagerID.SoundEvent m_Music = FabricManagerID.SoundEvent.NONE;

    public void LoadBank(FabricManagerID.Group ae_Group, bool ab_Async)
    {
        if (!m_LoadedBanks.Contains(ae_Group))
        {
            m_LoadedBanks.Add(ae_Group);
        }
    }

    public void PlaySFX_2D(FabricManagerID.SoundEvent ae_Event)
    {
        if (ae_Event != FabricManagerID.SoundEvent.NONE)
        {
            m_Playing[ae_Event] = Time.time + m_EffectLength;
        }
    }

    public void PlaySFX_3D(FabricManagerID.SoundEvent ae_Event, GameObject ao_Source)
    {
        PlaySFX_2D(ae_Event);
    }

    public void StopSFX_2D(FabricManagerID.SoundEvent ae_Event)
    {
        m_Playing.Remove(ae_Event);
    }

    public void PlayMusic(FabricManagerID.SoundEvent ae_Music, bool ab_Loop, bool ab_FadeIn)
    {
        m_Music = ae_Music;
    }

    public void StopMusic()
    {
        m_Music = FabricManagerID.SoundEvent.NONE;
    }

    public bool IsAudioPlaying(FabricManagerID.SoundEvent ae_Event)
    {
        float lf_End;
        return ae_Event != FabricManagerID.SoundEvent.NONE && (m_Music == ae_Event || (m_Playing.TryGetValue(ae_Event, out lf_End) && Time.time < lf_End));
    }
}
