/*
 * Switches listed objects on and off when a collider whose tag is listed enters this trigger;
 * Reset makes the collider a trigger and sets the tag list to Player.
 */
using System.Linq;
using UnityEngine;

[RequireComponent(typeof(Collider))]
[DisallowMultipleComponent]
public class DetectaJogador : MonoBehaviour
{
    public string[] TagsParaAtivar;

    [Header("Objetos/Ativar")]
    public GameObject[] AtivarObjetoAoEntrar;
    public GameObject[] DesativarObjetoAoEntrar;

    void Reset()
    {
        GetComponent<Collider>().isTrigger = true;
        TagsParaAtivar = new string[] { "Player" };
    }

    void OnTriggerEnter(Collider colisor)
    {
        if (!TagsParaAtivar.Contains(colisor.tag)) return;
        foreach (GameObject gameObject in AtivarObjetoAoEntrar)
        {
            if(gameObject != null) gameObject.SetActive(true);
        }
        // Deactivation runs second, so an object in both lists ends up inactive; null entries are
        // skipped.
        foreach (GameObject gameObject in DesativarObjetoAoEntrar)
        {
            if (gameObject != null) gameObject.SetActive(false);
        }
    }
}
