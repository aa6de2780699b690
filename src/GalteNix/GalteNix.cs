/*
 * Round-trips a ClassA object graph through BinaryFormatter in memory and logs whether the copy's
 * ToString text matches the original's. ClassA holds a public and a private ClassB next to public
 * and private fields with distinct defaults, so the comparison covers nested objects and private
 * state.
 */
using UnityEngine;
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;

namespace GalteNix
{
	public class SerializationTest
	{
		public void Test()
		{
			ClassA a1 = new ClassA();

			BinaryFormatter bf = new BinaryFormatter();
			MemoryStream ms = new MemoryStream();
			
			bf.Serialize(ms, a1);
			
			// GetBuffer hands back the stream's internal array without copying, and the new stream
			// reads from its start, where the serialized data begins.
			byte[] bytes = ms.GetBuffer();
			MemoryStream mems = new MemoryStream(bytes);
			
			ClassA a2 = (ClassA)bf.Deserialize(mems);

			// Equal strings count as a successful copy because both ToString overrides fold the
			// fields into one string.
			if(a1.ToString() == a2.ToString())
			{
				Debug.Log("Serialization succeeded");

			}
			else
			{
				Debug.Log("Serialization failed");
			}
		}
	}
	
	[System.Serializable]
	public class ClassA
	{
		public ClassB classB;
		private ClassB _classB;
		
		public int i = 1;
		public float f = 1;
		public string s = "StringTest1";
		public int[] array_i = {1, 2, 3, 4};
		
		private int _i = -1;
		private float _f = -1;
		private string _s = "StringTest2";
		private int[] _array_i = {-1, -2, -3, -4};
		
		public ClassA()
		{
			// The arguments 4 and 5 end up in _var, which lets the text tell the two ClassB
			// instances apart.
			classB = new ClassB(4);
			_classB = new ClassB(5);
		}
		
		public override string ToString()
		{
			string str = i.ToString() + f.ToString();
			str += s.ToString() + array_i.ToString() + classB.ToString();
			str += _i.ToString() + _f.ToString() + _s.ToString() + _array_i.ToString();
			str += _classB.ToString();
			return str;
		}		
	}
	
	[System.Serializable]
	public class ClassB
	{
		private int _var;
		
		public int i = 2;
		public float f = 2;
		public string s = "StringTest3";
		public int[] array_i = {8, 7, 6, 5};
		
		private int _i = -2;
		private float _f = -2;
		private string _s = "StringTest2";
		private int[] _array_i = {7, 6, 5, 4};
		
		public ClassB(int var)
		{
			_var = var;
		}
		
		public override string ToString()
		{
			string str = i.ToString() + f.ToString() + s.ToString() + array_i.ToString();
			str += _i.ToString() + _f.ToString() + _s.ToString() + _array_i.ToString() + _var.ToString();
			return str;
		}
	}
}
