// Something a bullet can damage.
public interface IHitable
{
    void Hit(float damage);
    float GetHP();
}
