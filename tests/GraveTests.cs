/*
 * Drives single graves through the whole game in endless mode before its round starts, so that
 * only the zombies these tests raise appear. A Freed component sits on the grave controller and
 * collects the graves reported to it, so that each test can check that a grave is reported free
 * once and only after its zombie has sunk. Heights are measured from the zombie to its grave.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class GraveTests {

	// Beside the controller, keeps the graves it is told are free.
	class Freed : MonoBehaviour {
		/// <summary>
		/// Filled by GraveFree, which has no caller here and is reached by message name.
		/// </summary>
		public List<Grave> m_listFreed = new List<Grave>();

		void GraveFree(Grave g) {
			m_listFreed.Add(g);
		}
	}

	// Endless before its start: the controller sends no zombie of its own.
	static Grave Setup(out Freed f) {
		Play.Menu();
		Play.Run("play endless");
		// Added to the controller's object so that it receives the same messages as the
		// controller.
		f = GameObject.Find("GraveController").AddComponent<Freed>();
		return Play.Grave(1);
	}

	static float Height(Grave g) {
		// Zero once the zombie is back in its grave; about 5 while it stands risen.
		return g.Zombie.transform.position.y - g.transform.position.y;
	}

	[Fact]
	public void AZombieRisesStaysForItsWaitThenSinksAndFreesItsGrave() {
		Grave g = Setup(out Freed f);
		// With a wait of 1 s, the zombie is risen at 0.4 s and still up at 1.2 s. It is free and
		// reported by 1.8 s.
		g.StartOsama(1);
		Play.Run("wait 0.4");
		Assert.Equal("Osama", Play.Shown(g));
		Assert.InRange(Height(g), 4.99f, 5.21f);
		Play.Run("wait 0.8");
		Assert.True(Play.Up(g));
		Assert.Empty(f.m_listFreed);
		Play.Run("wait 0.6");
		Assert.True(g.isFree());
		Assert.Equal(0f, Height(g), 3);
		Assert.Equal(new[] { g }, f.m_listFreed);
	}

	[Fact]
	public void AKilledZombieDiesSinksAndFreesItsGrave() {
		Grave g = Setup(out Freed f);
		// A wait of 5 s keeps the zombie up well past the hit at 0.5 s.
		g.StartOsama(5);
		Play.Run("wait 0.5", "hit 1");
		Assert.Equal("Dead", Host.Shown(g).CurrentAnim);
		Play.Run("wait 1");
		// Still sinking 1 s after the hit; free within the next 0.4 s.
		Assert.False(g.isFree());
		Play.Run("wait 0.4");
		Assert.True(g.isFree());
		Assert.Equal(0f, Height(g), 3);
		Assert.Equal(new[] { g }, f.m_listFreed);
	}

	[Fact]
	public void APausedZombieStaysPutTakesNoHitAndKeepsItsRemainingWait() {
		Grave g = Setup(out Freed f);
		g.StartOsama(1);
		Play.Run("wait 0.8");
		g.Pause();
		Vector3 v3Paused = g.Zombie.transform.position;
		// Neither three seconds of frames nor a hit move or kill a paused zombie.
		Play.Run("wait 3", "hit 1");
		Assert.Equal(v3Paused, g.Zombie.transform.position);
		Assert.Equal("Normal", Host.Shown(g).CurrentAnim);

		g.Resume();
		// At 0.8 s + 0.4 s of running time, the 1 s wait has not run out, so the pause kept the
		// remaining time.
		Play.Run("wait 0.4");
		Assert.True(Play.Up(g));
		Play.Run("wait 0.3");
		Assert.True(g.isLeaving());
	}
}
