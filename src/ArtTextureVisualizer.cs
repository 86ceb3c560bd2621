/*
 * Draws one art image as a full-texture sprite plus a grid of "color mark" tiles that share the
 * same sprite. Each tile gets its own material copy, which is told its row, column and the grid
 * size. Setup builds fresh materials and a fresh sprite on every call and destroys the previous
 * set first. The art-closed event hides every renderer again.
 */
using UnityEngine;
using System.Collections.Generic;
using Sirenix.OdinInspector;

public class ArtTextureVisualizer : MonoBehaviour
{
    [SerializeField, Required] private Material artTextureMaterial;
    [SerializeField, Required] private Material artTextureColorMarksMaterial;
    [SerializeField, ValidateInput("RenderersValidator", "Art Texture needs exactly 16 COLOR MARKS RENDERERS! Be sure to not add any KEYS!", Sirenix.OdinInspector.InfoMessageType.Error)]
    private SpriteRenderer[] colorMarksRenderers;
    [SerializeField, Required] private SpriteRenderer artTextureRenderer;

    private bool RenderersValidator(SpriteRenderer[] toValidate)
    {
        return toValidate != null && toValidate.Length == 16;
    }

    /// <summary>
    /// The material array keeps the art material first and the tile materials after it, which is
    /// the order GetMaterials hands out.
    /// </summary>
    private Material currentArtMaterial;
    private Material[] currentMaterials;

    void OnEnable()
    {
        GameDirector.OnArtClosed += OnArtClosed;
    }

    void OnDisable()
    {
        GameDirector.OnArtClosed -= OnArtClosed;
    }

    public void Setup(LocalArtProgess artProgress)
    {
        // Materials and the sprite are created per call with new and Sprite.Create, so they are
        // destroyed here before being replaced.
        if (currentMaterials != null)
        {
            foreach (Material material in currentMaterials)
            {
                Destroy(material);
            }
            Destroy(artTextureRenderer.sprite);
        }
        int partsCount = GetRequiredPartsCount(artProgress.ArtProgress);
        currentArtMaterial = GetArtMaterial(artProgress);
        Material[] colorMarksMaterials = GetColorMarksMaterials(partsCount, artProgress);

        SetupRenderers(partsCount, currentArtMaterial, colorMarksMaterials, artProgress);

        List<Material> tmp = new List<Material>();
        tmp.Add(currentArtMaterial);
        tmp.AddRange(colorMarksMaterials);
        currentMaterials = tmp.ToArray();
    }

    public Material[] GetMaterials()
    {
        return currentMaterials;
    }

    public Material GetCurrentArtMaterial()
    {
        return currentArtMaterial;
    }

    private void OnArtClosed()
    {
        for (int i = 0; i < colorMarksRenderers.Length; i++)
        {
            colorMarksRenderers[i].gameObject.SetActive(false);
        }
        artTextureRenderer.gameObject.SetActive(false);
    }

    private void SetupRenderers(int count, Material artMaterial, Material[] colorMarksMaterials, LocalArtProgess artProgress)
    {
        int rowsCount = (int)Mathf.Sqrt(count); //we are working on squares, so this should always be n x n
        Sprite texturedSprite = CreateSprite(artProgress.ArtProgress);
        for (int i = 0; i < colorMarksRenderers.Length; i++)
        {
            if (i < count) //!!! count = 9, but renderers 16 !!!
            {
                // Integer division happens before the float assignment. For 9 parts the grid is 3
                // wide, so i = 4 gives row 1 and column 1, and i = 7 gives row 1 and column 2.
                float row = i % rowsCount;
                float column = i / rowsCount;

                // Dividing by the grid size maps the tile index to a 0–1 offset, so tile 4 sits at
                // (1/3, 1/3) and is scaled to 1/3.
                float xPos = row / rowsCount;
                float yPos = column / rowsCount;

                // The shader's row value receives the vertical index and its column value the
                // horizontal index.
                colorMarksMaterials[i].SetFloat("_Part_Row", column);
                colorMarksMaterials[i].SetFloat("_Part_Column", row);
                colorMarksMaterials[i].SetFloat("_Row_Colums_Count", rowsCount);

                colorMarksRenderers[i].gameObject.SetActive(true);
                colorMarksRenderers[i].sharedMaterial = colorMarksMaterials[i];
                colorMarksRenderers[i].sprite = texturedSprite;

                //position renderer
                colorMarksRenderers[i].transform.localScale = Vector3.one * 1.0f / rowsCount;
                colorMarksRenderers[i].transform.localPosition = new Vector3(xPos, yPos, 1);
            }
            else
            {
                colorMarksRenderers[i].gameObject.SetActive(false);
            }
        }

        // The main renderer shows the whole sprite under the art material, beneath the tiles,
        // which are placed at z = 1.
        artTextureRenderer.sharedMaterial = artMaterial;
        artTextureRenderer.gameObject.SetActive(true);
        artTextureRenderer.sprite = texturedSprite;
    }

    private Sprite CreateSprite(CustomTexture2D textureAdapter)
    {
        // Using the width as pixels per unit with a zero pivot makes the sprite one unit wide,
        // anchored at its bottom-left corner. That matches the 0–1 tile offsets above.
        return Sprite.Create(textureAdapter, new Rect(0, 0, textureAdapter.Width, textureAdapter.Height), Vector2.zero, textureAdapter.Width, 0, SpriteMeshType.FullRect);
    }

    private Material GetArtMaterial(LocalArtProgess progress)
    {
        Material material = new Material(artTextureMaterial);
        material.SetTexture("_Colors_Atlas", progress.ColorsPaletteTexture);
        material.SetFloat("_Colors_Atlas_Size", progress.ColorsPaletteTexture.width);
        material.SetFloat("_Art_Image_Width", progress.ArtProgress.Width);
        material.SetFloat("_Art_Image_Height", progress.ArtProgress.Height);
        return material;
    }

    private Material[] GetColorMarksMaterials(int count, LocalArtProgess progress)
    {
        Material[] materials = new Material[count];
        for (int i = 0; i < count; i++)
        {
            Material material = new Material(artTextureColorMarksMaterial);
            material.SetFloat("_Art_Image_Width", progress.ArtProgress.Width);
            material.SetFloat("_Art_Image_Height", progress.ArtProgress.Height);

            materials[i] = material;
        }
        return materials;
    }

    /// <summary>
    /// The texture is ignored. The count is always 9, giving a 3 x 3 grid, so only 9 of the 16
    /// renderers are ever shown.
    /// </summary>
    private int GetRequiredPartsCount(CustomTexture2D texture)
    {
        return 9;
    }
}
