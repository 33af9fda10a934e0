using System.Collections;
using UnityEngine;
using Xunit;

public class EngineTests
{
	class Counter : MonoBehaviour
	{
		public int updates, afterWait;
		void Update() { updates++; }
		IEnumerator Start() { yield return new WaitForSeconds(0.5f); afterWait = updates; }
	}

	[Fact]
	public void FramesRunUpdateAndCoroutines()
	{
		Engine.Reset();
		Counter c = new GameObject("c").AddComponent<Counter>();
		for (int i = 0; i < 60; i++) Engine.RunFrame();
		Assert.Equal(60, c.updates);
		Assert.InRange(c.afterWait, 29, 31);
	}
}
