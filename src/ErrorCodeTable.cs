/// <summary>
/// Plain record pairing a numeric error code with two message texts.
/// </summary>
public  class ErrorCodeTable
{
		public int codeNumber;
		public string  text;
		public string  engText;
		public ErrorCodeTable (){}
}
