/*
 * Something the player collects by walking into it. FPCollectModule records GetTag and then calls
 * OnCollect.
 */
public interface ICollectable
{
    string GetTag();
    void OnCollect();
}
