/*
 * Base screen type: an FContainer with Start and End hooks that do nothing unless overridden.
 */
using UnityEngine;

public class Page : FContainer{

	public Page(){

	}

	public virtual void Start(){

	}

	public virtual void End(){

	}

}
