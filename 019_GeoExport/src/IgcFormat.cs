/*
 * Reads a binary file of fixed-size point records into a single track route and reports ".igc" as
 * the one extension it accepts. The explicit interface members forward to ContainsName, ReadAll
 * and Description. ReadAll gives Route the points that ReadRoutePoints yields lazily.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;

using Zalvedor.Core.Geo;

namespace
	GeoExport
{
	internal sealed class
		NameRegistry : IFileParser
	{
		bool PageSourceBase.IsKnown(string fileName) => ContainsName(fileName);
		System.Collections.Generic.List<RouteResult> PageSourceBase.ParseRecords(System.IO.Stream stream) => ReadAll(stream);
		string PageSourceBase.Label => Description;
		private static List<string>
			_supportedExtensions;
			
		static
			NameRegistry()
		{
			var
				formats
					= new List<string>();

			formats.Add(".igc");
			
			_supportedExtensions
				= formats;
		}
		
		public IEnumerable<string>
			Names
		{
			get
			{
				return
					_supportedExtensions;
			}
		}
		
		public string
			Description
		{
			get
			{
				return
					"Dokan files";
			}
		}
		
		public bool
			ContainsName(string extension)
		{
			// Only the argument is lowercased, so ".IGC" matches, and a null argument throws.
			return
				_supportedExtensions.Contains(extension.ToLower());
		}
		
		private IEnumerable<TrackPoint>
			ReadRoutePoints(Stream inputStream)
		{
			// Disposing the BinaryReader also closes the input stream once enumeration finishes.
			using (var
				binaryReader
					= new BinaryReader(inputStream))
			{
				// Each pass reads one 60-byte record: a 32-byte name, two 8-byte doubles, 4
				// skipped bytes, a 4-byte flag and 4 trailing bytes. A final record cut off before
				// its flag throws EndOfStreamException.
				for (;
						binaryReader.BaseStream.Position
						!=
						binaryReader.BaseStream.Length;)
				{
					long
						currentPosition
							= binaryReader.BaseStream.Position;
					byte[]
						stringBytes
							= binaryReader.ReadBytes(32);
					string
						name
							= "";
				
					// The name stays empty when every name byte is zero.
					if (stringBytes.Any(b => b != 0))
					{
						var
							encoding
								= Encoding.UTF8;
								
						// Zero padding after the name is removed by TrimEnd('\0') before
						// whitespace is trimmed.
						var
							loadString
								= encoding.GetString(stringBytes);
							
						var
							result
								= loadString.TrimEnd('\0').Trim();
								
						name = result;
					}
					
					{
						double
							latitude
								= binaryReader.ReadDouble();
							
						double
							longitude
								= binaryReader.ReadDouble();
								
						binaryReader.BaseStream.Seek(4, SeekOrigin.Current);
							
						int
							hemisphereFlag
								= binaryReader.ReadInt32();
								
						// The longitude's sign is flipped. A flag of 0 gives North and any other
						// value gives South.
						yield
							return
								WayPointBuilder.Create(
									null,

									name,

									null,

									new Angle(latitude),

									new Angle(-longitude),

									hemisphereFlag == 0
										? CellValue.Hemisphere.North
										: CellValue.Hemisphere.South,
										
									null,
									
									null,
									
									null);

						binaryReader.ReadBytes(4);
					}
				}
			}
		}
		
		public List<RouteResult>
			ReadAll(Stream inputStream)
		{
			var
				route
					= new Route(
						ReadRoutePoints(inputStream),
						ImportMode.Track);
					
			var
				results
					= new List<RouteResult>();

			// The whole file becomes one result holding the single route.
			results.Add(new RouteResult(route, null));
			
			return
				results;
		}
	}
}
