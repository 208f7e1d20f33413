/*
 * An empty container that the concrete backgrounds derive from and that BackgroundManager stores.
 */
using UnityEngine;

public class Background : FContainer
{
	public Background():base()
	{}
}
