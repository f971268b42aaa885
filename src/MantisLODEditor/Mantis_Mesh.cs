/*
 * A plain data record pairing a Mesh with its triangle arrays and counters. The constructor starts
 * it with index -1, no uuid and an output count of zero.
 */
namespace MantisLODEditor
{
    using UnityEngine;

    public class Mantis_Mesh
    {
        public Mesh mesh;
        public int index; 
        public string uuid; // 모델이 변경되면 변경되는 uuid
        public int[][] origin_triangles;
        public int[] out_triangles;
        public int out_count;
        public Mantis_Mesh()
        {
            this.index = -1;
            this.uuid = null;
            
            this.out_count = 0;
        }
    }
}
