/*
 * Stores and loads an item of type T in a remote bucket through the dynamic Api object. Loading
 * either passes a local path (or, failing that, BucketId) to a caller-supplied DeserializeFunc, or
 * fetches the bucket's XML text and deserializes all of it or just one named element. Saving makes
 * sure a bucket exists, which may create one and set BucketId, and fires OnIdChanged. It then
 * gathers files from folders set through SetProperties, zips them with the item and uploads the
 * result. SetProperties has to run before SerializeItem for those folder scans to happen.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Text;
using System.Xml;
using System.Xml.Linq;
using System.Xml.Serialization;
using LanmeNo.Repository.Data.Xml.Interfaces;
using LanmeNo.Utilities;
using LanmeNo.Utilities.CompressionUtils;

namespace LanmeNo.Repository.Data.Xml.Implemantations
{
	public class XmlCloudReader<T> : IXmlReader<T> where T : class
	{
		public dynamic Api;
		public string ElementName;
		public string Url;
		/// <summary>
		/// Called by the BucketId setter with the new id, including when a newly created bucket's
		/// id is assigned during load or save.
		/// </summary>
		public Action<string> OnIdChanged;

		private string _familiesLocations;
		private string _extraFilesLocations;
		private string _bucketId;
		private string _originalXMLPath;

		/// <summary>
		/// The setter notifies on every assignment, even when the value is unchanged or null.
		/// </summary>
		public string BucketId { get { return _bucketId; }
			set
			{
				_bucketId = value;
				OnIdChanged?.Invoke(value);
			}
		}

		public string BucketName;
		public bool PublicBucket;
		public string Image { get; set; }
		public string CompanyName { get; set; }

		public string Description { get; set; }
		public string Notes { get; set; }
		public string Workspace { get; set; }

		public string OriginalXMLPath { get => _originalXMLPath;
			set => _originalXMLPath = value;
		}

		/// <summary>
		/// Paths build up across SerializeItem calls and are never cleared here; the Contains
		/// checks keep each path listed once.
		/// </summary>
		private List<string> _filesToAdd = new List<string>();

		public List<string> FilesToAdd
		{
			get => _filesToAdd;
			set => _filesToAdd = value;
		}

		public Func<string, T> DeserializeFunc { get; set; }
		public Func<T, T> LoadProcessingFunc { get; set; }
		public Func<T, T> SaveProcessingFunc { get; set; }

		/// <summary>
		/// With DeserializeFunc set and no file at _originalXMLPath, the function receives the
		/// BucketId string instead of a path. Any exception yields null.
		/// </summary>
		public T DeserializeItem()
		{
			var instance = default(T);
			try
			{
				if(DeserializeFunc!=null)
				{
					var s = _originalXMLPath;
					if (!File.Exists(s)) s  = BucketId;
					instance = DeserializeFunc(s);

					return instance;
				}

				instance =DeserializeItemAsync<T>();
				 
			}
			catch
			{ }

			return instance;
		}

		/// <summary>
		/// If BucketId is not a valid id or no bucket is found, a new bucket is created before its
		/// XML is fetched. Any exception yields null.
		/// </summary>
		public T DeserializeItemAsync<T>() where T : class
		{
			var instance = default(T);
			try
			{
				CreateBucketIfNotExist();


				string objectAsString = Api.Buckets.GetXmlAsString(BucketId);
				instance = Deserialize<T>(objectAsString);
			}
			catch  {  }
			return instance;
			 
		}

		private T Deserialize<T>(string xmlString) where T : class
		{
			var instance = default(T);
			try
			{
				// Without ElementName the whole document is read as T.
				if (string.IsNullOrEmpty(ElementName))
				{
					instance = SerializationUtils.Serializer.DeserializeXml(xmlString, typeof(T),true) as T;

				}
				else
				{
					using (XmlReader reader = XmlReader.Create(new StringReader(xmlString)))
					{
						// Moves to the first element named ElementName below the root, so only
						// that element's subtree is turned into T.
						reader.ReadToDescendant(ElementName);

						// Get XmlReader for selected element
						using (XmlReader subtreeReader = reader.ReadSubtree())
						{ 
							// XElement.Load turns the subtree into a standalone XML string,
							// because DeserializeXml takes text.
							instance = SerializationUtils.Serializer.DeserializeXml(XElement.Load(subtreeReader).ToString(),typeof(T),true) as T;
						}

					}
				}

			}
			catch { }

			return instance;
		}

		/// <summary>
		/// Returns true even for a null item, after the bucket check. Any exception, including one
		/// from the folder scans or the upload, returns false.
		/// </summary>
		public bool SerializeItem(T  item)
		{
			try
			{
				CreateBucketIfNotExist();
				if (item != null)
				{
					if (!string.IsNullOrEmpty(_familiesLocations))
					{
						// The scan is recursive, and the suffix match is case-sensitive, so ".RFA"
						// files are skipped.
						_filesToAdd.AddRange(Directory.GetFiles(_familiesLocations, "*.*", SearchOption.AllDirectories).Where(s => (s.EndsWith(".rfa") || s.EndsWith(".rvt") || s.EndsWith(".rte")) && !_filesToAdd.Contains(s)).ToList());
					}

					if (!string.IsNullOrEmpty(_extraFilesLocations))
					{
						_filesToAdd.AddRange(Directory.GetFiles(_extraFilesLocations, "*.png", SearchOption.AllDirectories).Where(f => !_filesToAdd.Contains(f)).ToList());
					}
					if (!string.IsNullOrEmpty(_extraFilesLocations))
					{
						_filesToAdd.AddRange(Directory.GetFiles(_extraFilesLocations, "*.dwf", SearchOption.AllDirectories).Where(f => !_filesToAdd.Contains(f)).ToList());
					}

					// A cover is set only when Image names a file that exists locally.
					if (!string.IsNullOrEmpty(Image) && File.Exists(Image))
						Api.Buckets.SetCover(BucketId, Image);

					var zippedObject = CompressionUtils.GetZippedObject(item, "xml", BucketName, _filesToAdd);


					Api.Buckets.Upload(BucketId, zippedObject);

					// The local XML copy is written only after the upload call returns without
					// error.
					if (!string.IsNullOrEmpty(_originalXMLPath))
						SerializationUtils.Serializer.SerializeXml(item, _originalXMLPath); 

				}

				return true;
			}
			catch (Exception s1)
			{
				return false;
			}
		}


		private string Serialize(T item)
		{
			StringBuilder sb = new StringBuilder();
			XmlSerializer serializer = new XmlSerializer(typeof(T));
			XmlWriterSettings settings = new XmlWriterSettings
			{
				OmitXmlDeclaration = true
			};
			XmlSerializerNamespaces ns = new XmlSerializerNamespaces();
			ns.Add("", "");

			using (XmlWriter writer = XmlWriter.Create(sb, settings))
			{
				try
				{
					serializer.Serialize(writer, item, ns);
				}
				catch
				{
					return null;
				}
			}

			return sb.ToString();
		}

		private void CreateBucketIfNotExist()
		{
			// If CreateBucket returns null, BucketId becomes null and OnIdChanged receives null.
			if (!BucketExists())
				BucketId = CreateBucket();
		}

	 

		private bool BucketExists()
		{

			// Invalid ids skip the API lookup entirely.
			if (!StringUtils.IsValidObjectId(BucketId))
			{
				return false;
			}

			var bucket = Api.Buckets.Get(BucketId);
			return (bucket != null);
		}



		private string CreateBucket()
		{

			var newBucketName = BucketName;
			var bucketDescription = Description;

			dynamic bucket = Api
				.Buckets
				.Create(name: newBucketName, isPublic: PublicBucket, description: bucketDescription, notes: Notes, company: CompanyName, workspace: Workspace)
				.data;

			// Takes the _id of the data object in the Create response.
			return (bucket != null) ? bucket._id : null;
		}

		/// <summary>
		/// Reads only the keys "ID", "FamiliesLocations" and "ExtraFilesLocations"; null values
		/// leave fields unchanged, and a non-null ID goes through the BucketId setter.
		/// </summary>
		public void SetProperties(Dictionary<string, object> dict)
		{
			object s = new object();
			if (dict != null && dict.TryGetValue("ID", out s))
			{
				if (s != null)
					BucketId = s.ToString();
			}

			if (dict != null && dict.TryGetValue("FamiliesLocations", out s))
			{
				if (s != null)
					_familiesLocations = s.ToString();
			}

			if (dict != null && dict.TryGetValue("ExtraFilesLocations", out s))
			{
				if (s != null)
					_extraFilesLocations = s.ToString();
			}
		}

		/// <summary>
		/// Adds the path only if the file exists and it is not already listed.
		/// </summary>
		public void AddFilePath(string path)
		{
			if (Utilities.InputOutputUtilities.FileExists(path) && !_filesToAdd.Contains(path))
				_filesToAdd.Add(path);
		}

		public void SetOriginalXMLPath(string originalXMLPath)
		{
			_originalXMLPath = originalXMLPath;

		}
	}
}
