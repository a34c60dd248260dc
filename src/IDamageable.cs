/*
 * Something that takes damage: Bullet calls onDamage with its damage when it hits a Shootable that
 * has one.
 */
public interface IDamageable
{
    void onDamage(float damage);
}
