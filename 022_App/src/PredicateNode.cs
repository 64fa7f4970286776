/*
 * Holds an element name and its predicate strings, and renders them as an XPath step with each
 * predicate in brackets, while ToString joins the same parts without brackets.
 */
namespace App
{ 
	using System; 
	using System.Linq;

	internal sealed class PredicateNode
	{
		private string nodeName;
		
		private string[] predicates;
		
		/// <summary>
		/// With an empty predicate array, XPath returns just the bare name.
		/// </summary>
		public PredicateNode( string name ) 
				: this( name, new string[ 0 ] ) 
		{ 
		} 
		
		public PredicateNode( string name, string[] predicateList ) 
		{ 
			NodeName = name; 
			
			Predicates = predicateList; 
		} 
		
		public string NodeName { get => nodeName; private set => nodeName = value; }
		
		public string[] Predicates { get => predicates; private set => predicates = value; }

		public string Name => NodeName;

		/// <summary>
		/// The node name with each predicate in brackets, as SelectSingleNode takes it.
		/// </summary>
		public string XPath => NodeName + string.Concat( Predicates.Select( predicate => "[" + predicate + "]" ) );
		
		public override string ToString() 
		{ 
			string h = "";
			
			string[] i = Predicates;
			
			Func<string, string> j = ( predicate ) => "" + predicate;
			
			// With name "a" and predicates {"x","y"}, this gives "xy", so ToString returns "axy",
			// whereas XPath gives "a[x][y]".
			string g = string.Join( h, i.Select( j ) );
			
			return "" + NodeName + g; 
		} 
	}
} 
