/*
 * Something that runs when an activation tag reaches it: buttons broadcast their tag, and
 * ActivationListener runs each IActivatable on its object when its tag matches. getTag returns
 * the tag or name the implementer reports.
 */
public interface IActivatable
{
    void Activate();
    string getTag();
}
