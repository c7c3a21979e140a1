/*
 * Plays a hit sound on collision, choosing the clip by the other collider's physic material name
 * and scaling the volume by vertical impact speed.
 */
using UnityEngine;

[RequireComponent(typeof(Collider))]
[RequireComponent(typeof(AudioSource))]
public class SomEsfera : MonoBehaviour
{
    public float MultiplicadorDoVolume;
    public Batida[] Batidas;

    AudioSource m_AudioSource;
    Rigidbody m_Rigidbody;

    void Start()
    {
        m_AudioSource = GetComponent<AudioSource>();
        m_Rigidbody = GetComponent<Rigidbody>();
    }
    
    void OnCollisionEnter(Collision colisor)
    {
        // Relative y velocity 5 with multiplier 0.1 gives 0.5; results are clamped to 0.1–0.7, so
        // negative values play at 0.1.
        var volume = Mathf.Clamp(colisor.relativeVelocity.y*MultiplicadorDoVolume, 0.1f, 0.7f);
        // Unity names runtime material copies with " (Instance)", which is stripped so the name
        // can be compared with asset names.
        var materialName = colisor.collider.material.name.Replace(" (Instance)", string.Empty);

        foreach (var batida in Batidas)
        {
            if (batida.AudioClip == null) continue;

            // An entry without a material matches the "Default" material and ends the search in
            // either case, so entries after it are never checked.
            if (batida.Material == null)
            {
                if (materialName == "Default")
                {
                    m_AudioSource.PlayOneShot(batida.AudioClip, volume);
                }
                return;
            }

            // The first entry whose material name matches plays, and the search stops there.
            if (batida.Material.name == materialName)
            {
                m_AudioSource.PlayOneShot(batida.AudioClip, volume);
                return;
            }
        }
    }

    void Reset()
    {
        MultiplicadorDoVolume = 0.1f;
    }
}

[System.Serializable]
public class Batida
{
    public PhysicMaterial Material;
    public AudioClip AudioClip;
}
