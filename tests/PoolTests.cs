/*
 * Each test builds a fresh scene, takes clones from its time-recalled and distance-recalled pools,
 * advances frames and checks the order clones are handed out in, where they are parked and when
 * they come back. The frame counts assume the scene's own pool sizes and timings.
 */
using UnityEngine;
using Xunit;

//The object pool, through the pools as the example builds them.
public class PoolTests
{
	[Fact]
	public void PoolHandsOutItsClonesInTurnAndParksThem()
	{
		PoolScene scene=PoolScene.Build();
		OPbase pool=scene.TimePool;
		GameObject[] handed=new GameObject[4];
		for(int i=0;i<4;i++)
		{
			handed[i]=pool.Get();
			// Get must walk _ArrayObjects in order and wrap by Number.
			Assert.Same(pool._ArrayObjects[i%pool.Number],handed[i]);
			Assert.True(handed[i].activeSelf);
			Assert.Equal("(clone)spark",handed[i].name);
			Assert.NotNull(handed[i].GetComponent<OPobject>());
		}
		// One clone is deactivated and moved to _returnVector, then RemoveAll parks every clone
		// the same way.
		pool.Remove(handed[1]);
		Assert.False(handed[1].activeSelf);
		Assert.Equal(pool._returnVector,handed[1].transform.position);
		pool.RemoveAll();
		Assert.All(pool._ArrayObjects,clone => Assert.False(clone.activeSelf));
		Assert.All(pool._ArrayObjects,clone => Assert.Equal(pool._returnVector,clone.transform.position));

		// Giving every ball motion first proves Get clears velocity whichever ball it returns.
		foreach(GameObject ball in scene.DistancePool._ArrayObjects)
		{
			ball.GetComponent<Rigidbody>().velocity=Vector3.up;
			ball.GetComponent<Rigidbody>().angularVelocity=Vector3.up;
		}
		Rigidbody body=scene.DistancePool.Get().GetComponent<Rigidbody>();
		Assert.Equal("cannonball",body.gameObject.name);
		Assert.Equal(Vector3.zero,body.velocity);
		Assert.Equal(Vector3.zero,body.angularVelocity);
	}

	[Fact]
	public void PoolsRecallByTimeAndByDistance()
	{
		PoolScene scene=PoolScene.Build();
		GameObject spark=scene.TimePool.Get();
		// The spark must survive 45 frames and be gone by 55, so its lifetime falls between.
		Frames(45);
		Assert.True(spark.activeSelf);
		Frames(10);
		Assert.False(spark.activeSelf);
		Assert.Equal(scene.TimePool._returnVector,spark.transform.position);
		// Two Gets and then the spark again means the time pool cycles through three clones.
		scene.TimePool.Get();
		scene.TimePool.Get();
		Assert.Same(spark,scene.TimePool.Get());
		Frames(45);
		Assert.True(spark.activeSelf);

		scene.Cannon.Spawn();
		GameObject ball=scene.DistancePool._ArrayObjects[0];
		// The ball must still be out after 35 frames and recalled by 45.
		Frames(35);
		Assert.True(ball.activeSelf);
		Frames(10);
		Assert.False(ball.activeSelf);
	}

	[Fact]
	public void SpawnerPlacesAndPushes()
	{
		PoolScene scene=PoolScene.Build();
		scene.Spawner.Spawn();
		scene.Cannon.Spawn();
		GameObject spark=scene.TimePool._ArrayObjects[0];
		GameObject ball=scene.DistancePool._ArrayObjects[0];
		Assert.Equal(scene.Spawner.transform.position,spark.transform.position);
		Assert.Equal(scene.Spawner.transform.rotation,spark.transform.rotation);
		Assert.Equal(scene.Cannon.transform.position,ball.transform.position);

		Frames(10);
		// After 10 frames the ball must have moved over 0.5 units along the cannon's forward,
		// while the spark stays at the spawner.
		Vector3 moved=ball.transform.position-scene.Cannon.transform.position;
		Assert.True(moved.magnitude>0.5f);
		Assert.True(Vector3.Distance(moved.normalized,scene.Cannon.transform.forward)<0.001f);
		Assert.Equal(scene.Spawner.transform.position,spark.transform.position);
	}

	private static void Frames(int count)
	{
		for(int i=0;i<count;i++)
		{
			// Each call advances the engine one frame by GameScene.Step.
			Engine.Frame(GameScene.Step);
		}
	}
}
