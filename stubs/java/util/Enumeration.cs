// Stand-in for the J# class library (vjslib) java.util: the enumeration of a collection's elements.
namespace java.util
{
	public interface Enumeration
	{
		bool hasMoreElements();

		object nextElement();
	}
}
