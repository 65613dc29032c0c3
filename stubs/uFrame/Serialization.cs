// Stand-in for the uFrame serialization (Invert.Serialization): the stream view models write to
// and read from, and one JSON stream that implements it. Not uFrame's code.
using System.Collections.Generic;
using System.Linq;
using System.Text.Json.Nodes;
using UnityEngine;

namespace Invert.Serialization
{
	/// <summary>
	/// JsonStream keeps one current JSON object that every call reads or writes by name; for an
	/// array of view models it points current at one object per item while that item writes or
	/// reads itself, then restores the outer object.
	/// </summary>
	public interface ISerializerStream
	{
		/// <summary>Whether nested view models (collections) are written and read too.</summary>
		bool DeepSerialize { get; }

		void SerializeString(string name, string value);
		void SerializeInt(string name, int value);
		void SerializeFloat(string name, float value);
		void SerializeBool(string name, bool value);
		void SerializeVector3(string name, Vector3 value);
		void SerializeArray<T>(string name, IEnumerable<T> items) where T : ViewModel;
		string DeserializeString(string name);
		int DeserializeInt(string name);
		float DeserializeFloat(string name);
		bool DeserializeBool(string name);
		Vector3 DeserializeVector3(string name);
		IEnumerable<T> DeserializeObjectArray<T>(string name) where T : ViewModel, new();
	}

	/// <summary>Writes values as one JSON object, nested view models as nested objects.</summary>
	public class JsonStream : ISerializerStream
	{
		private JsonObject current;

		public JsonStream(bool deepSerialize, string json = "{}")
		{
			DeepSerialize = deepSerialize;
			current = JsonNode.Parse(json).AsObject();
		}

		public bool DeepSerialize { get; }

		public override string ToString()
		{
			return current.ToJsonString();
		}

		public void SerializeString(string name, string value) { current[name] = value; }
		public void SerializeInt(string name, int value) { current[name] = value; }
		public void SerializeFloat(string name, float value) { current[name] = value; }
		public void SerializeBool(string name, bool value) { current[name] = value; }
		public void SerializeVector3(string name, Vector3 value) { current[name] = new JsonArray(value.x, value.y, value.z); }
		public string DeserializeString(string name) { return (string)current[name]; }
		public int DeserializeInt(string name) { return (int)current[name]; }
		public float DeserializeFloat(string name) { return (float)current[name]; }
		public bool DeserializeBool(string name) { return (bool)current[name]; }

		public Vector3 DeserializeVector3(string name)
		{
			var v = current[name].AsArray();
			return new Vector3((float)v[0], (float)v[1], (float)v[2]);
		}

		public void SerializeArray<T>(string name, IEnumerable<T> items) where T : ViewModel
		{
			var array = new JsonArray();
			var outer = current;
			foreach (var item in items)
			{
				current = new JsonObject();
				item.Write(this);
				array.Add(current);
			}
			current = outer;
			current[name] = array;
		}

		public IEnumerable<T> DeserializeObjectArray<T>(string name) where T : ViewModel, new()
		{
			var outer = current;
			var read = new List<T>();
			foreach (var node in outer[name].AsArray())
			{
				current = node.AsObject();
				var item = new T();
				item.Read(this);
				read.Add(item);
			}
			current = outer;
			return read;
		}
	}
}
