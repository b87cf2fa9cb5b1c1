/*
 * Builds a one-triangle mesh. Its corners sit at 0, 120 and 240 degrees plus Obrot, each at
 * Wielkosc times its own factor, ZmiennaA, ZmiennaB or ZmiennaC. Build runs on Awake and on every
 * gizmo draw, so edits show in the editor. UpdateSize and UpdateColors change only the vertices or
 * the alpha, and need Build to have run first.
 */
using UnityEngine;

[RequireComponent (typeof(MeshRenderer))]
[RequireComponent (typeof(MeshFilter))]
public class PowerTriangle : MonoBehaviour {
	
	public float Obrot;
	public float ZmiennaA;
	public float ZmiennaB;
	public float ZmiennaC;
	public float Wielkosc;
	
	// Vertices
	Vector3[] newVertices;
	
	// Normals
	Vector3[] newNormals;
	
	// Triangle indecies
	int[] newTriangles;
	
	// UVs
	Vector2[] newUVs;	
	
	// SetColors
	Color[] newColors;
	
	/// <summary>
	/// Created once and given to the MeshFilter. Later Build calls clear and refill it.
	/// </summary>
	Mesh mesh;
	
	void Awake()
	{
		Build();
	}
	
	public void Build()
	{
		newVertices = new Vector3[3];
		newUVs = new Vector2[3];
		newTriangles= new int[3];
		newColors= new Color[3];
		newNormals = new Vector3[3];
				
		// The order 0, 2, 1 sets the winding, which decides the side that faces the camera.
		newTriangles[0] = 0;
		newTriangles[1] = 2;
		newTriangles[2] = 1;
		
		newNormals[0] = Vector3.zero;
		newNormals[1] = Vector3.zero;
		newNormals[2] = Vector3.zero;
		
		newUVs[0] = new Vector2(0.5f, 0);
		newUVs[1] = new Vector2(1, 1);
		newUVs[2] = new Vector2(0, 1);
		
		// Assign our mesh to our filter
		
		if(!mesh)
		{
			mesh = new Mesh();
			(GetComponent(typeof(MeshFilter)) as MeshFilter).mesh = mesh;	
		}
		mesh.Clear();
		// Clear removed the vertices. They must be set before the colors and triangles, whose
		// length and indices must match three vertices.
		UpdateSize();
		UpdateColors(1.0f);		
		
		mesh.subMeshCount = 1;
		mesh.SetTriangles(newTriangles,0);
		mesh.uv = newUVs;
		mesh.normals = newNormals;
		mesh.RecalculateBounds();
		
	}
	
	
	/// <summary>
	/// Only alpha changes. The color channels stay at the default zero that Build gave them.
	/// </summary>
	public void UpdateColors(float alpha)
	{
		newColors[0].a = alpha;
		newColors[1].a = alpha;
		newColors[2].a = alpha;
		mesh.colors = newColors;
	}
	public void UpdateSize()
	{
		Vector3 vert= Vector3.zero;
		
		// Example: Obrot 0 and Wielkosc 2 with ZmiennaA 1 give (2, 0, 0). At 120 degrees with
		// ZmiennaB 0.5 the corner is (-0.5, 0.87, 0).
		vert.x = (Mathf.Cos(Mathf.Deg2Rad*(0+Obrot)))*Wielkosc*ZmiennaA;
		vert.y = (Mathf.Sin(Mathf.Deg2Rad*(0+Obrot)))*Wielkosc*ZmiennaA;
		vert.z = 0;
		newVertices[0] = vert;
		
		vert.x = (Mathf.Cos(Mathf.Deg2Rad*(120+Obrot)))*Wielkosc*ZmiennaB;
		vert.y = (Mathf.Sin(Mathf.Deg2Rad*(120+Obrot)))*Wielkosc*ZmiennaB;
		vert.z = 0;
		newVertices[1] = vert;
		
		vert.x = (Mathf.Cos(Mathf.Deg2Rad*(240+Obrot)))*Wielkosc*ZmiennaC;
		vert.y = (Mathf.Sin(Mathf.Deg2Rad*(240+Obrot)))*Wielkosc*ZmiennaC;
		vert.z = 0;
		newVertices[2] = vert;
		
		mesh.vertices = newVertices;
		
	}
	//Narysowanie obiektu wraz z parametrami w perspektywie
	void OnDrawGizmos()
	{
		Build();
	}
}
