/*
 * Plays the PlayableDirector on this object while a collider tagged Player enters this trigger and
 * stops it when that collider leaves. The director is looked up once in Start.
 */
using UnityEngine;
using UnityEngine.Playables;

namespace Cinemachine.Examples
{
    /// <summary>
    /// An empty menu path keeps this component out of the Add Component menu.
    /// </summary>
    [AddComponentMenu("")]
    public class ActivateTimeline : MonoBehaviour
    {
        private PlayableDirector director;

        private void Start()
        {
            director = GetComponent<PlayableDirector>();
        }
        
        void OnTriggerEnter(Collider col)
        {
            if (col.CompareTag("Player"))
            {
                director.Play();
            }
        }
        void OnTriggerExit(Collider col)
        {
            if (col.CompareTag("Player"))
            {
                director.Stop();
            }
        }
    }
}
