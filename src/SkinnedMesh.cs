/*
 * Deforms a copy of a skinned mesh on the CPU and draws it through a separate Output renderer,
 * hiding the original. Init copies the shared mesh into Output's MeshFilter and caches weights,
 * bones and triangles. Each Update then runs Freeze, which blends three values from each bone's
 * skin matrix into every vertex and uploads the result. The first pass after Init computes normals
 * at once; later passes restart the BakeNormals coroutine, which spreads the work over frames,
 * while Update eases the shown normals toward its result for ten frames.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class SkinnedMesh : MonoBehaviour
{
	Mesh mesh;
	SkinnedMeshRenderer skin;
	
	int vertexCount;

	Vector3[] vertices;
	Vector3[] normals;
	Vector3[] normals_target;
	Vector3[] normals_calculations;
	/// <summary>
	/// Per-vertex reciprocal of how many triangle corners reference the vertex, used to turn summed
	/// face normals into an average.
	/// </summary>
	float[] dzielniki;

	BoneWeight[] bone_weights;
	Vector3[] vertices_in;
	/// <summary>
	/// Per bone, holds the skin matrix's M00 in x, M22 in y and the M13 translation in z; the
	/// previous frame's values are kept alongside for the change measure.
	/// </summary>
	Vector3[] boneMatrices;
	Vector3[] boneMatrices_prev;

	
	
	/// <summary>
	/// Vertex indices in groups ended by -1, for example {4, 9, -1}; every vertex in a group gets
	/// the group's mean normal, and a last group with no closing -1 is left unchanged.
	/// </summary>
	public int[] Szew;
	float[] ww0;
	float[] ww1;
	float[] ww2;
	float[] ww3;
	
	
	int[] triangles;
	
	public Renderer Output;
	MeshFilter output_mesh;
	
	
	public static SkinnedMesh instance;
	
	public bool freezed;
	
	
	/// <summary>
	/// Keeps the last-awakened component as the static instance and only logs when one already
	/// exists.
	/// </summary>
	void Awake()
	{
		if (instance != null) {
			Debug.Log("Error:  Already an instance of a manager.  Should only be one", this);
		}
		instance = this;
	}
	
	void Start()
	{
		skin = (SkinnedMeshRenderer)GetComponent(typeof(SkinnedMeshRenderer));
		output_mesh = (MeshFilter)Output.GetComponent(typeof(MeshFilter));

		initialized = false;
	}
	
	
	/// <summary>
	/// Rebuilds all cached state from the renderer's shared mesh; the previous coroutine and output
	/// mesh are dropped first so two bakes never write the same arrays.
	/// </summary>
	public void Init()
	{
		StopCoroutine("BakeNormals");
		if (output_mesh.mesh) Destroy(output_mesh.mesh);
		
		output_mesh.mesh = (Mesh)Instantiate(skin.sharedMesh);
		mesh = skin.sharedMesh;
		vertexCount = mesh.vertexCount;
		
		
		vertices = new Vector3[vertexCount];
		normals = new Vector3[vertexCount];
		normals_target = new Vector3[vertexCount];
		normals_calculations = new Vector3[vertexCount];
		dzielniki = new float[vertexCount];
		
		
		bone_weights = mesh.boneWeights;
		vertices_in = mesh.vertices;
		triangles = mesh.triangles;
		
		boneMatrices = new Vector3[skin.bones.Length];
		boneMatrices_prev = new Vector3[skin.bones.Length];
		
		ww0 = new float[vertices_in.Length];
		ww1 = new float[vertices_in.Length];
		ww2 = new float[vertices_in.Length];
		ww3 = new float[vertices_in.Length];
		for (int i = 0; i < vertices_in.Length; i++) {
			ww0[i] = bone_weights[i].weight0;
			ww1[i] = bone_weights[i].weight1;
			ww2[i] = bone_weights[i].weight2;
			ww3[i] = bone_weights[i].weight3;
		}
		
		for (int j = 0; j < boneMatrices.Length; j++) {
			// Seeds the previous values at -1 so the first change measure is non-zero.
			boneMatrices_prev[j] = - Vector3.one;
		}
		
		PrecalcNormals();
		
		first_time = true;
		StartCoroutine("BakeNormals");
		normal_adjust_timer = 0;
		
		initialized = true;
	}

	bool initialized;

	/// <summary>
	/// PrecalcNormals runs even before Init; it returns early while vertices_in is still null.
	/// </summary>
	void Update()
	{
		PrecalcNormals();
		if (!initialized)
			{
				return;
			}
		Freeze();
		
		if (normal_adjust_timer > 0) {
			for (int i = 0; i != normals.Length; i++) {
				normals[i] = Vector3.Lerp(normals[i], normals_target[i], 0.1f);
			}
			output_mesh.mesh.normals = normals;
			normal_adjust_timer--;
		}
	}
	
	/// <summary>
	/// Counts triangle references per vertex, then inverts them; a vertex in 3 triangles gets 1/3,
	/// and one used by none becomes 1/0, which is float infinity.
	/// </summary>
	void PrecalcNormals() {
		if (vertices_in == null) return;
		for (int i = 0; i != vertices_in.Length; i++) {
			dzielniki[i] = 0;
		}
		
		for (int i = 0; i != triangles.Length; i++) {
			dzielniki[triangles[i]]++;
		}
		
		for (int i = 0; i != vertices_in.Length; i++) {
			dzielniki[i] = 1.0f / dzielniki[i];
		}
	}
	
	/// <summary>
	/// Skins every vertex and uploads the result, then schedules normals: synchronously on the
	/// first call after Init, otherwise by giving the coroutine and Update's lerp ten frames.
	/// </summary>
	public void Freeze()
	{
		float ch = 0;
		for (int j = 0; j < boneMatrices.Length; j++) {
			Vector3 tmp = Vector3.zero;
			Matrix4x4 m = skin.bones[j].localToWorldMatrix * mesh.bindposes[j];
			tmp.x = m[ 0]; // M00
			tmp.y = m[10]; // M22
			tmp.z = m[13]; // M13
			boneMatrices[j] = tmp;
			ch += Vector3.Distance(boneMatrices[j], boneMatrices_prev[j]);
			boneMatrices_prev[j] = tmp;
		}
		ch = 1;
		
		if (ch > 0.01f)
		{
			float m00, m01, m02, m03;
			Vector3 vertex;
			for (int i = 0; i < vertices_in.Length; i++) {
				float ww0=  this.ww0[i];
				float ww1=  this.ww1[i];
				float ww2=  this.ww2[i];
				float ww3=  this.ww3[i];
				
				vertex = vertices_in[i];
				int i0=bone_weights[i].boneIndex0;
				int i1=bone_weights[i].boneIndex1;
				int i2=bone_weights[i].boneIndex2;
				int i3=bone_weights[i].boneIndex3;
				
				m00 = boneMatrices[i0].x;
				m01 = boneMatrices[i1].x;
				m02 = boneMatrices[i2].x;
				m03 = boneMatrices[i3].x;
				// Blends the four weighted M00 values and scales x by them.
				vertex.x *= m00 * ww0 + m01 * ww1 + m02 * ww2 + m03 * ww3;

				m00 = boneMatrices[i0].y;
				m01 = boneMatrices[i1].y;
				m02 = boneMatrices[i2].y;
				m03 = boneMatrices[i3].y;
				
				// The blended M22 scales z, and the blended M13 translation below is added to y.
				vertex.z *= m00 * ww0 + m01 * ww1 + m02 * ww2 + m03 * ww3;

				m00 = boneMatrices[i0].z;
				m01 = boneMatrices[i1].z;
				m02 = boneMatrices[i2].z;
				m03 = boneMatrices[i3].z;
				
				vertex.y += m00 * ww0 + m01 * ww1 + m02 * ww2 + m03 * ww3;
				
				vertices[i] = vertex;
			}
			
			
			output_mesh.mesh.vertices = vertices;
			
			if (first_time)
			{
				first_time = false;
				InstantBakeNormals();
			} 
			else 
			{
				normal_adjust_timer = 10; 
			}
		}
	
		// Hides the source renderer so only the Output copy is seen.
		skin.renderer.enabled = false;
	}
	
	int normal_adjust_timer;
	bool first_time;
	
	/// <summary>
	/// Runs forever; whenever the timer is positive it sums face normals over several frames into a
	/// scratch array and only then copies them into normals_target, so Update never lerps toward a
	/// half-built result.
	/// </summary>
	IEnumerator BakeNormals() {
		int len;
		int index = 0;
		while (true) {
			if (normal_adjust_timer > 0) {
				len = triangles.Length/3;
				index = 0;
				
				for (int i = 0; i != normals_calculations.Length; i++) {
					normals_calculations[i] = Vector3.zero;
				}
				
				yield return null;
				
				int len_full = len;
				
				// Processes at most 300 triangles per frame: 1000 triangles take batches of 300,
				// 300, 300 and 100, ending when index reaches 3000.
				while (index < len*3) {
					int step = 300;
					if (len_full < 300) {
						step = len_full;
					}
					
					len_full -= step;
					
					for (int i = 0; i != step; i++) {
						
						int a = triangles[index++];
						int b = triangles[index++];
						int c = triangles[index++];
						
						// Vertices are read each batch, so Freeze may have moved them since
						// earlier batches.
						Vector3 va = vertices[a];
						Vector3 vb = vertices[b];
						Vector3 vc = vertices[c];
						Vector3 normal = Vector3.Cross((vc - vb), (va - vb)).normalized;
						
						normals_calculations[a] += normal;
						normals_calculations[b] += normal;
						normals_calculations[c] += normal;
					}
					yield return null;
				}
				
				// Averages the summed face normals without renormalizing them.
				for (int i = 0; i != normals_target.Length; i++) {
					normals_calculations[i] = normals_calculations[i] * dzielniki[i];
				}

				if (Szew!=null)
				{
					int x=0;
					Vector3 average = Vector3.zero;
					indeksy.Clear();
					while (x<Szew.Length)
					{
						if (Szew[x]!=-1)
						{
							average+=normals_calculations[Szew[x]];
							indeksy.Add(Szew[x]);
						}
						else
						{
							if (indeksy.Count>0)
							{								
								int size = indeksy.Count;
								average/=size;
								for (int j = 0; j!=indeksy.Count; j++ )
								{
									normals_calculations[ indeksy[j] ]=average;
								}
							}
							indeksy.Clear();
							average=Vector3.zero;
						}
						x++;
					}
				}				
				
				for (int i = 0; i != normals_target.Length; i++) {
					normals_target[i] = normals_calculations[i];
				}

				yield return null;
			}
			yield return null;
		}

	}
	
	List<int> indeksy = new List<int>();
	
	
	/// <summary>
	/// Bakes normals in a single call and also copies them to normals_target, so Update's lerp has
	/// nothing left to move toward; the context menu lets it be run from the inspector.
	/// </summary>
	[ContextMenu("Recalc Normals")]
	public void InstantBakeNormals()
	{
		Vector3 va, vb, vc, normal;
		int index = 0;
		int i0,i1,i2;
		int len = triangles.Length/3;
		index = 0;
		for (int i = 0; i != normals_calculations.Length; i++) {
			normals[i] = Vector3.zero;
		}
		for (int i = 0, len2 = len; i != len2; i++) {
			
			i0 = triangles[index++];
			i1 = triangles[index++];
			i2 = triangles[index++];
			
			va = vertices[i0];
			vb = vertices[i1];
			vc = vertices[i2];
			// Face normal from the winding b→c and b→a.
			normal = Vector3.Cross((vc - vb), (va - vb)).normalized;
			
			normals[i0] += normal;
			normals[i1] += normal;
			normals[i2] += normal;
		}
		
		for (int i = 0; i != dzielniki.Length; i++) {
			normals[i] = normals[i] * dzielniki[i];
		}
		
		if (Szew!=null)
		{
			int x=0;
			Vector3 average = Vector3.zero;
			indeksy.Clear();
			while (x<Szew.Length)
			{
				if (Szew[x]!=-1)
				{
					average+=normals[Szew[x]];
					indeksy.Add(Szew[x]);
				}
				else
				{
					if (indeksy.Count>0)
					{								
						int size = indeksy.Count;
						average/=size;
						for (int j = 0; j!=indeksy.Count; j++ )
						{
							normals[ indeksy[j] ]=average;
						}
					}
					indeksy.Clear();
					average=Vector3.zero;
				}
				x++;
			}
		}
		
		
		for (int i = 0; i != normals.Length; i++) {
			normals_target[i] = normals[i];
		}

		output_mesh.mesh.normals = normals;
	}
}
