namespace VeldaTro.Britenix.Portable.Library
{
	/// <summary>
	/// All input tools that need to open a project (of whatever sort)
	/// </summary>
	public class InputManagedTools
	{
		/// <summary>
		/// No state; holds no members yet.
		/// </summary>
		public InputManagedTools()
		{
		}
	}
}
