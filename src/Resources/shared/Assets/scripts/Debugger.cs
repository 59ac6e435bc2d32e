/*
 * Unity component exposing one public string; its Start method is empty.
 */
using AssemblyCSharp;
using LitJson;
using UnityEngine;

namespace AssemblyCSharp
{
	public class Debugger : MonoBehaviour
	{
		public string str;
		public Debugger() {}

		// Use this for initialization
		void Start () {
		
		}
	}
}
