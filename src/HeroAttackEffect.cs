/*
 * Spawns the effect prefab at a given index, placed at this object's position plus Offect with
 * Rotate and Scale applied. The effect is destroyed after five seconds, and the matching sound
 * plays if there is one.
 */
using UnityEngine;

public class HeroAttackEffect : MonoBehaviour
{
    public GameObject[] effect;
    public AudioSource[] audio_effect;
    public Vector3 Offect = Vector3.zero;
    public Vector3 Rotate = Vector3.zero;
    public Vector3 Scale = Vector3.one;
    public void PlayEffect(int index)
    {
        if (index < effect.Length && index >= 0)
        {
            var instance=GameObject.Instantiate(effect[index]);
            instance.transform.localScale = Scale;
            instance.transform.Rotate(Rotate);
            instance.transform.position = transform.position+Offect;
            GameObject.Destroy(instance,5f);

            // Sounds are optional for each index. If audio_effect is shorter than effect, the
            // higher indices play no sound.
            if (index < audio_effect.Length && index >= 0)
            {
                audio_effect[index].Play();
            }
        }
    }
}
