/*
 * Forces a render queue on this object's renderer, or on its particle system's renderer. Every
 * frame it copies the shared material, sets the queue, assigns the copy and destroys the previous
 * copy.
 */
using UnityEngine;

public class SetRenderQueue : MonoBehaviour {
	public int renderQueue;

	Material mMat;

	Renderer ren;
	void Start (){
		ren = renderer;
		if (ren == null){
			ParticleSystem particleSystem = GetComponent<ParticleSystem>();
			if (particleSystem != null)
			{
				ren = particleSystem.renderer;
			}
		}

	}
	void Update () {
		if (ren != null)
		{
			Material oldMat = mMat;
			mMat = new Material(ren.sharedMaterial);
			mMat.renderQueue = renderQueue;
			ren.material = mMat;
			if (oldMat != null)
				Destroy(oldMat);
		}
	}
	
	void OnDestroy () {
		if (mMat != null)
			Destroy(mMat);
	}
}
