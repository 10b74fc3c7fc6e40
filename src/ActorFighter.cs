/// <summary>
/// Contract for an actor that faces left or right, plays named animations at a given speed, and
/// reports its size.
/// </summary>
public interface ActorFighter
{
	bool IsLeft();
	bool IsPlaying();
	void PlayAni(string strAniName, float speed);
	void SetIsLeft(bool isLeft);
	float GetHeight();
	float GetWidth();
	SpriteActInfo GetActInfo();
};
