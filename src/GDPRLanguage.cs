/// <summary>
/// The four texts of the consent prompt in one language, in the order GDPRManager shows them.
/// </summary>
public class GDPRLanguage
{
	public string Title;

	public string Description;

	public string LinkDescription;

	public string Confirm;

	public GDPRLanguage(string title, string description, string linkDescription, string confirm)
	{
		Title = title;
		Description = description;
		LinkDescription = linkDescription;
		Confirm = confirm;
	}
}
