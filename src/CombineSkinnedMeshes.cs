/*
 * Merges the skinned meshes of the direct children into one mesh on the first child's renderer
 * when the object starts. Start collects one renderer and its shared mesh per child, then folds
 * them left to right. Each step, through ConcatenateSkinnedMeshes, appends one mesh onto the
 * running result, adds its bones to the first renderer and destroys the added renderer's
 * GameObject. With three children, mesh 0 and mesh 1 build mesh A, A and mesh 2 build mesh B, and
 * the first renderer ends up showing B.
 */
using UnityEngine;
using System.Collections;
using UnityScript.Lang;

[System.Serializable]
public class CombineSkinnedMeshes : MonoBehaviour
{
    // this script combines all the skinned meshes found in the children of an
    // object into the parent.
    public SkinQuality quality;
    private Mesh[] skinnedMeshes;
    private SkinnedMeshRenderer[] skinnedMeshRenderers;

    public CombineSkinnedMeshes()
    {
        this.quality = SkinQuality.Bone2;
    }

    /// <summary>
    /// Builds newMesh from the base and added meshes, with every vertex array in base-then-added
    /// order, so added vertex k ends up at index base count plus k.
    /// </summary>
    public virtual void ConcatenateSkinnedMeshes(Mesh newMesh, Mesh baseMesh, SkinnedMeshRenderer baseSMR, Mesh addMesh, SkinnedMeshRenderer addSMR)
    {
        // add mesh attributes together
        newMesh.vertices = ArrayHelpers.Concat(baseMesh.vertices, addMesh.vertices);
        newMesh.normals = ArrayHelpers.Concat(baseMesh.normals, addMesh.normals);
        newMesh.tangents = ArrayHelpers.Concat(baseMesh.tangents, addMesh.tangents);
        newMesh.uv = ArrayHelpers.Concat(baseMesh.uv, addMesh.uv);
        newMesh.uv2 = ArrayHelpers.Concat(baseMesh.uv2, addMesh.uv2);
        // The base vertex count is passed because the added triangles index their own vertices,
        // which now start after the base ones, for example at 100 when the base has 100 vertices.
        newMesh.triangles = ArrayHelpers.ConcatTriangles(baseMesh.triangles, baseMesh.vertices.Length, addMesh.triangles);
        // combine bone weights
        // even the weights of non-deformed prototypes are considered
        newMesh.boneWeights = ArrayHelpers.ConcatBoneWeights(baseMesh.boneWeights, baseSMR.bones.Length, addMesh.boneWeights);
        // combine bind poses
        Matrix4x4[] bindposes = ArrayHelpers.Concat(baseMesh.bindposes, addMesh.bindposes);
        // Only the added bind poses, which sit after the base ones, are multiplied by the root's
        // local-to-world matrix; the base poses are left as they are.
        for (int i = 0; i < addMesh.bindposes.Length; i++)
        {
            bindposes[i + baseMesh.bindposes.Length] *= this.transform.root.localToWorldMatrix;
        }
        newMesh.bindposes = bindposes;
        baseSMR.bones = ArrayHelpers.Concat(baseSMR.bones, addSMR.bones);
        baseSMR.sharedMesh = newMesh;
        // Once its geometry and bones live on the base renderer, the added renderer's object is
        // removed.
        Object.Destroy(addSMR.gameObject);
    }

    public virtual void Start()
    {
        // Both arrays have one slot per direct child, and each slot holds the first
        // SkinnedMeshRenderer found on that child or below it.
        this.skinnedMeshRenderers = new SkinnedMeshRenderer[this.transform.childCount];
        this.skinnedMeshes = new Mesh[this.transform.childCount];
        int i = 0;
        Transform thisTransform;
        System.Collections.IEnumerator childEnumerator = UnityRuntimeServices.GetEnumerator(this.transform);
        while (childEnumerator.MoveNext())
        {
            object child = childEnumerator.Current;
            if (!(child is Transform)) child = Boo.Lang.Runtime.RuntimeServices.Coerce(child, typeof(Transform));
            thisTransform = (Transform) child;
            this.skinnedMeshRenderers[i] = (SkinnedMeshRenderer) thisTransform.GetComponentInChildren(typeof(SkinnedMeshRenderer));
            UnityRuntimeServices.Update(childEnumerator, thisTransform);
            this.skinnedMeshes[i] = this.skinnedMeshRenderers[i].sharedMesh;
            i++;
        }
        // Index 0 is read whatever the child count is, so at least one child with a skinned
        // renderer is needed.
        Mesh baseMesh = this.skinnedMeshes[0];
        SkinnedMeshRenderer baseSMR = this.skinnedMeshRenderers[0];
        Mesh addMesh = null;
        SkinnedMeshRenderer addSMR = null;
        i = 1;
        while (i < this.skinnedMeshes.Length)
        {
            // A fresh mesh is built every step and becomes the base for the next one, while
            // baseSMR stays the first child's renderer.
            Mesh newMesh = new Mesh();
            addMesh = this.skinnedMeshes[i];
            addSMR = this.skinnedMeshRenderers[i];
            this.ConcatenateSkinnedMeshes(newMesh, baseMesh, baseSMR, addMesh, addSMR);
            baseMesh = newMesh;
            i++;
        }
        baseSMR.updateWhenOffscreen = true;
        baseSMR.quality = this.quality;
    }
}
