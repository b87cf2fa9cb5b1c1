/*
 * Finds groups of mesh vertices that share a position within 0.01 and stores them in Szew. Each
 * group is listed as its other members, then the first member, then -1; vertices 0 and 5
 * coinciding give 5, 0, -1.
 */
using UnityEngine;
using System.Collections.Generic;

public class Materialy_Ornament : MonoBehaviour
{
	public Mesh Mesh;
	public int[] Szew;
	
	[ContextMenu("Find Szew")]
	private void FindSzew()
	{
		Vector3[] v = Mesh.vertices;
		List<int> szwy = new List<int>();
		
		int[] founded;
		founded = new int[v.Length];
		for (int fi=0;fi!=founded.Length;++fi)
		{
			founded[fi] = 0;
		}
		for (int i = 0; i != v.Length; ++i)
		{
			if (founded[i]==0)
			{
				//znajdujemy rowne v[i]
				Vector3 vi = v[i];
				bool odw = false;
				for (int j = 0; j!=v.Length; ++j)
				{
					Vector3 vj = v[j];
					if ((i!=j)&&(Vector3.Distance(vi,vj)<0.01f))
					{
						szwy.Add(j);
						odw = true;
						// Marked vertices are skipped as group starters, so each group is listed
						// only once.
						founded[j]=1;
					}
				}
				
				if(odw)
				{
					szwy.Add(i);
					szwy.Add(-1);
				}
			}
		}
		
		Szew = new int[szwy.Count];
		for (int si = 0; si != szwy.Count; ++si)
		{
			Szew[si] = szwy[si];
		}
	}
	
	public int[] GetSzew()
	{
		return Szew;
	}
}
