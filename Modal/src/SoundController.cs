using UnityEngine;

/// <summary>
/// Plays the runner's sound effects, one clip per action, through its AudioSource. InGameUI0 and
/// PlayerController reach it through Static, set when it wakes.
/// </summary>
[RequireComponent(typeof(AudioSource))]
public class SoundController : MonoBehaviour
{
    public static SoundController Static;

    public AudioClip clickSound;
    public AudioClip singleJumpSound;
    public AudioClip attack1Sound;
    public AudioClip weaponThrowSound;
    public AudioClip coinHitSound;
    public AudioClip pickUpSound;

    AudioSource m_AudioSource;

    void Awake()
    {
        Static = this;
        m_AudioSource = GetComponent<AudioSource>();
    }

    public void PlayClickSound()
    {
        m_AudioSource.PlayOneShot(clickSound);
    }

    public void PlaySingleJumpSound()
    {
        m_AudioSource.PlayOneShot(singleJumpSound);
    }

    public void PlayAttack1()
    {
        m_AudioSource.PlayOneShot(attack1Sound);
    }

    public void playWeaponThrow()
    {
        m_AudioSource.PlayOneShot(weaponThrowSound);
    }

    public void playCoinHit()
    {
        m_AudioSource.PlayOneShot(coinHitSound);
    }

    public void playPickUp()
    {
        m_AudioSource.PlayOneShot(pickUpSound);
    }
}
