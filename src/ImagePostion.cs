/// <summary>
/// Holds a 2D position paired with a face identifier string.
/// </summary>
internal class ImagePostion
{
	public float posX;

	public float posY;

	public string faceID;
}
