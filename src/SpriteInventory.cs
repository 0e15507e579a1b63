/*
 * Maps string keys to sprites from two parallel Inspector lists, pairing them by index when Start
 * runs. GetSpriteForKey returns null for unknown keys or before Start has run. Mapping stops at
 * the first empty key or missing sprite, logs an error and keeps only the pairs before it; a
 * repeated key keeps the later sprite.
 */
using UnityEngine;
using System.Collections.Generic;
public class SpriteInventory : MonoBehaviour
{
    [SerializeField]
    public List<string> m_spriteKeys = new List<string>();
    [SerializeField]
    public List<Sprite> m_sprites = new List<Sprite>();

    private Dictionary<string, Sprite> m_mappedSprites = new Dictionary<string, Sprite>();

    private void Start()
    {
        MapSpritesToSpriteKeys();
    }


    private void MapSpritesToSpriteKeys()
    {
        // Loops over the key count, so sprites beyond the last key are ignored. For example, 3
        // keys and 2 sprites map the first two pairs, then log the error at index 2.
        for ( int _i = m_spriteKeys.Count, _iLen = 0; _iLen < _i; _iLen++ )
        {
            string _key = m_spriteKeys[_iLen];
            Sprite _s = _iLen < m_sprites.Count ? m_sprites[_iLen] : null;

            if ( _key != string.Empty && _s != null )
            {
                m_mappedSprites[_key] = _s;
            }
            else
            {
                Debug.LogError( "StoreSpriteInventory.MapSpritesToSpriteKeys: Could not map all sprites to keys. Please ensure that there are as many keys as there are sprites and that the string keys are at the same index as their corresponding sprites." );
                return;
            }
        }
    }

    public Sprite GetSpriteForKey( string key )
    {
        Sprite _s = null;
        m_mappedSprites.TryGetValue( key, out _s );
        return _s;
    }
}
