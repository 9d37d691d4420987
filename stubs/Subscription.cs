// Stand-in for the Subscription package's singleton base and its JsonFx serializer
// (Subscription.Internal, Subscription.Serialization.JsonFx), handed on to Newtonsoft.Json.
using System;
using System.Reflection;
using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;
using UnityEngine;

namespace Subscription.Internal
{
	public class SingletonMonoBehaviour<T> : MonoBehaviour where T : MonoBehaviour
	{
	}
}

namespace Subscription.Serialization.JsonFx
{
	/// <summary>
	/// The member's name in the JSON.
	/// </summary>
	[AttributeUsage(AttributeTargets.Field | AttributeTargets.Property)]
	public class JsonNameAttribute : Attribute
	{
		public string Name { get; }

		public JsonNameAttribute(string name)
		{
			Name = name;
		}
	}

	class JsonNameResolver : DefaultContractResolver
	{
		internal static readonly JsonSerializerSettings Settings = new JsonSerializerSettings { ContractResolver = new JsonNameResolver() };

		protected override JsonProperty CreateProperty(MemberInfo member, MemberSerialization memberSerialization)
		{
			JsonProperty property = base.CreateProperty(member, memberSerialization);
			property.PropertyName = member.GetCustomAttribute<JsonNameAttribute>()?.Name ?? property.PropertyName;
			return property;
		}
	}

	public static class JsonReader
	{
		public static T Deserialize<T>(string json)
		{
			return JsonConvert.DeserializeObject<T>(json, JsonNameResolver.Settings);
		}
	}

	public static class JsonWriter
	{
		public static string Serialize(object value)
		{
			return JsonConvert.SerializeObject(value, JsonNameResolver.Settings);
		}
	}
}
