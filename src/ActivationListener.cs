/*
 * Runs every IActivatable component on this GameObject when a broadcast tag matches listeningTag.
 * It listens to CustomEventSystem.onActivated only while enabled and unsubscribes on disable.
 */
using UnityEngine;

public class ActivationListener : MonoBehaviour, IListenActivatable {
    public string listeningTag;
    
    IActivatable[] ToActivateOnListen;
    
    private void Start() {
        // The list is gathered once, so IActivatable components added after Start are never
        // activated.
        ToActivateOnListen = GetComponents<IActivatable>();
    }
    
    private void OnEnable() {
        Subscribe();
    }

    private void OnDisable() {
        Unsubscribe();
    }

    public string GetListeningTag() {
        return listeningTag;
    }

    public void OnActivated(string tag) {
        // The match is exact and case-sensitive, and any other tag is ignored.
        if (tag == listeningTag) {
            foreach (IActivatable a in ToActivateOnListen) {
                a.Activate();
            }
        }
    }

    public void Subscribe() {
        CustomEventSystem.onActivated += OnActivated;
    }

    public void Unsubscribe() {
        CustomEventSystem.onActivated -= OnActivated;
    }
}
