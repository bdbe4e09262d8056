namespace Itenso.Rtf
{

	/// <summary>
	/// Stands for a picture of the document; it holds no image data.
	/// </summary>
	public interface IRtfVisualImagePlaceholder : IRtfVisualStyled
	{
	} // interface IRtfVisualImagePlaceholder

} // namespace Itenso.Rtf
