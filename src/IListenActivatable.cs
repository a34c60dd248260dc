/*
 * Listens to CustomEventSystem's tags: Subscribe and Unsubscribe attach and detach OnActivated, and
 * GetListeningTag tells which tag it answers to.
 */
public interface IListenActivatable
{
    string GetListeningTag();
    void OnActivated(string tag);
    void Subscribe();
    void Unsubscribe();
}
