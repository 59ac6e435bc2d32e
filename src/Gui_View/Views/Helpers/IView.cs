namespace AssemblyCSharp
{
	public interface IView
	{
		void Open();
		void Close();
	}
}
