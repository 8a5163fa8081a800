// A stand-in for the MonoGame content pipeline, which cannot run on these machines. It writes a blank
// placeholder .xnb for every asset listed in assets.txt, so that Content.Load finds something: clear
// textures, grey cube maps, small boxes for models, flat-colour effects and silent sounds. It never
// makes art. The formats follow the MonoGame 3.8.3 content readers (DesktopGL, uncompressed XNB).
//
// Usage: ContentPipeline <assets.txt> <silence.ogg> <output Content folder>

using System;
using System.IO;
using System.Text;

namespace Outpost_Defender.Stubs
{
    internal static class ContentPipeline
    {
        const string Readers = "Microsoft.Xna.Framework.Content.";
        const int TextureSize = 4;
        const int SampleRate = 22050;
        const int SoundMilliseconds = 100;

        static int Main(string[] args)
        {
            if (args.Length != 3)
            {
                Console.Error.WriteLine("usage: ContentPipeline <assets.txt> <silence.ogg> <output Content folder>");
                return 2;
            }

            int count = 0;
            foreach (string rawLine in File.ReadAllLines(args[0]))
            {
                string line = rawLine.Trim();
                if (line.Length == 0 || line.StartsWith("#"))
                    continue;

                // "Type name" or, for a model, "Model meshCount name"; the name may hold spaces.
                string[] parts = line.Split(' ', 2);
                string type = parts[0];
                string name = parts[1];
                int meshCount = 0;
                if (type == "Model")
                {
                    parts = name.Split(' ', 2);
                    meshCount = int.Parse(parts[0]);
                    name = parts[1];
                }

                string path = Path.Combine(args[2], name + ".xnb");
                Directory.CreateDirectory(Path.GetDirectoryName(path));
                switch (type)
                {
                    case "Texture2D": WriteXnb(path, 0, WriteTexture2D, "Texture2DReader"); break;
                    case "TextureCube": WriteXnb(path, 0, WriteTextureCube, "TextureCubeReader"); break;
                    case "SoundEffect": WriteXnb(path, 0, WriteSoundEffect, "SoundEffectReader"); break;
                    case "Song":
                        // The song .xnb names an .ogg beside it; NVorbis opens that when the Song loads.
                        File.Copy(args[1], Path.ChangeExtension(path, ".ogg"), true);
                        WriteXnb(path, 0, w => WriteSong(w, Path.GetFileName(name) + ".ogg"), "SongReader", "Int32Reader");
                        break;
                    case "Effect": WriteXnb(path, 0, w => WriteEffect(w, name), "EffectReader"); break;
                    case "Model":
                        WriteXnb(path, 2 + meshCount, w => WriteModel(w, meshCount), "ModelReader", "StringReader",
                            "VertexBufferReader", "VertexDeclarationReader", "IndexBufferReader", "BasicEffectReader");
                        break;
                    default:
                        Console.Error.WriteLine("ContentPipeline: unknown asset type in line: " + line);
                        return 1;
                }
                count++;
            }
            Console.WriteLine("ContentPipeline: wrote " + count + " blank placeholder assets to " + args[2]);
            return 0;
        }

        #region XNB container
        /// <summary>
        /// Writes the XNB header ("XNB", platform d = DesktopGL, version 5, no compression, file
        /// length), the type readers, the shared resource count, then the objects written by body.
        /// Objects refer to a reader by its position in the list plus one.
        /// </summary>
        static void WriteXnb(string path, int sharedResources, Action<BinaryWriter> body, params string[] readers)
        {
            var content = new MemoryStream();
            using (var w = new BinaryWriter(content, Encoding.UTF8, true))
            {
                w.Write7BitEncodedInt(readers.Length);
                foreach (string reader in readers)
                {
                    w.Write(Readers + reader);
                    w.Write(0);
                }
                w.Write7BitEncodedInt(sharedResources);
                body(w);
            }

            using (var w = new BinaryWriter(File.Create(path)))
            {
                w.Write(Encoding.ASCII.GetBytes("XNBd"));
                w.Write((byte)5);
                w.Write((byte)0);
                w.Write(10 + (int)content.Length);
                w.Write(content.ToArray());
            }
        }
        #endregion

        #region Textures and sounds
        /// <summary>
        /// A small fully transparent image: SurfaceFormat.Color, one mip level.
        /// </summary>
        static void WriteTexture2D(BinaryWriter w)
        {
            w.Write7BitEncodedInt(1);
            w.Write(0);
            w.Write(TextureSize);
            w.Write(TextureSize);
            w.Write(1);
            w.Write(TextureSize * TextureSize * 4);
            w.Write(new byte[TextureSize * TextureSize * 4]);
        }

        /// <summary>
        /// Six flat grey faces in the order +X, -X, +Y, -Y, +Z, -Z, one mip level each.
        /// </summary>
        static void WriteTextureCube(BinaryWriter w)
        {
            w.Write7BitEncodedInt(1);
            w.Write(0);
            w.Write(TextureSize);
            w.Write(1);
            for (int face = 0; face < 6; face++)
            {
                w.Write(TextureSize * TextureSize * 4);
                for (int pixel = 0; pixel < TextureSize * TextureSize; pixel++)
                    w.Write(new byte[] { 128, 128, 128, 255 });
            }
        }

        /// <summary>
        /// A short silence: a PCM WAVEFORMATEX (mono, 16 bit), the samples, loop start and length
        /// in samples, and the duration in milliseconds.
        /// </summary>
        static void WriteSoundEffect(BinaryWriter w)
        {
            int samples = SampleRate * SoundMilliseconds / 1000;
            w.Write7BitEncodedInt(1);
            w.Write(18);
            w.Write((short)1);
            w.Write((short)1);
            w.Write(SampleRate);
            w.Write(SampleRate * 2);
            w.Write((short)2);
            w.Write((short)16);
            w.Write((short)0);
            w.Write(samples * 2);
            w.Write(new byte[samples * 2]);
            w.Write(0);
            w.Write(samples);
            w.Write(SoundMilliseconds);
        }

        /// <summary>
        /// The .ogg path relative to the .xnb, then the duration in milliseconds as an Int32 object.
        /// </summary>
        static void WriteSong(BinaryWriter w, string oggFile)
        {
            w.Write7BitEncodedInt(1);
            w.Write(oggFile);
            w.Write7BitEncodedInt(2);
            w.Write(1000);
        }
        #endregion

        #region Models
        /// <summary>
        /// One root bone and meshCount meshes, each a 2-unit box (±1) with one part and its own
        /// BasicEffect. Box i is moved by half a unit per index on X and Y so boxes do not
        /// coincide. All boxes share one vertex buffer (24 vertices a box, found by the part's
        /// vertex offset) and one index buffer. Shared resources: 1 vertex buffer, 2 index buffer,
        /// 3 and on the effects.
        /// </summary>
        static void WriteModel(BinaryWriter w, int meshCount)
        {
            w.Write7BitEncodedInt(1);

            // Bones: the root, with no parent and no children. A bone reference is a byte, index + 1.
            w.Write(1u);
            w.Write7BitEncodedInt(2);
            w.Write("Root");
            foreach (float value in new float[] { 1, 0, 0, 0, 0, 1, 0, 0, 0, 0, 1, 0, 0, 0, 0, 1 })
                w.Write(value);
            w.Write((byte)0);
            w.Write(0u);

            w.Write(meshCount);
            for (int mesh = 0; mesh < meshCount; mesh++)
            {
                w.Write7BitEncodedInt(2);
                w.Write("Mesh" + mesh);
                w.Write((byte)1);
                w.Write(mesh * 0.5f);
                w.Write(mesh * 0.5f);
                w.Write(0f);
                w.Write(MathF.Sqrt(3));
                w.Write7BitEncodedInt(0);
                w.Write(1);

                w.Write(mesh * 24);
                w.Write(24);
                w.Write(0);
                w.Write(12);
                w.Write7BitEncodedInt(0);
                w.Write7BitEncodedInt(1);
                w.Write7BitEncodedInt(2);
                w.Write7BitEncodedInt(3 + mesh);
            }
            w.Write((byte)1);
            w.Write7BitEncodedInt(0);

            WriteBoxVertices(w, meshCount);
            WriteBoxIndices(w);
            for (int mesh = 0; mesh < meshCount; mesh++)
            {
                // BasicEffect: no texture, diffuse, emissive, specular, specular power, alpha,
                // no vertex colours.
                w.Write7BitEncodedInt(6);
                w.Write("");
                foreach (float value in new float[] { 0.8f, 0.8f, 0.8f, 0, 0, 0, 0, 0, 0, 16, 1 })
                    w.Write(value);
                w.Write(false);
            }
        }

        /// <summary>
        /// VertexPositionNormalTexture: the declaration inline (stride 32; Position Vector3 at 0,
        /// Normal Vector3 at 12, TextureCoordinate Vector2 at 24), then four vertices per face.
        /// Face n has corners n ± u ± v, where u × v = n.
        /// </summary>
        static void WriteBoxVertices(BinaryWriter w, int meshCount)
        {
            w.Write7BitEncodedInt(3);
            w.Write(32);
            w.Write(3);
            foreach (int value in new[] { 0, 2, 0, 0, 12, 2, 3, 0, 24, 1, 2, 0 })
                w.Write(value);
            w.Write((uint)(meshCount * 24));

            for (int mesh = 0; mesh < meshCount; mesh++)
            {
                for (int face = 0; face < 6; face++)
                {
                    int axis = face / 2;
                    float sign = face % 2 == 0 ? 1 : -1;
                    var n = new float[3];
                    var u = new float[3];
                    var v = new float[3];
                    n[axis] = sign;
                    u[(axis + (sign > 0 ? 1 : 2)) % 3] = 1;
                    v[(axis + (sign > 0 ? 2 : 1)) % 3] = 1;

                    // Clockwise seen from outside: -u-v, -u+v, +u+v, +u-v.
                    foreach (var (su, sv) in new[] { (-1, -1), (-1, 1), (1, 1), (1, -1) })
                    {
                        for (int i = 0; i < 3; i++)
                            w.Write(n[i] + su * u[i] + sv * v[i] + (i < 2 ? mesh * 0.5f : 0));
                        for (int i = 0; i < 3; i++)
                            w.Write(n[i]);
                        w.Write((su + 1) / 2f);
                        w.Write((sv + 1) / 2f);
                    }
                }
            }
        }

        /// <summary>
        /// 16-bit indices, two triangles (a, b, c) and (a, c, d) for each face's four vertices.
        /// </summary>
        static void WriteBoxIndices(BinaryWriter w)
        {
            w.Write7BitEncodedInt(5);
            w.Write(true);
            w.Write(36 * 2);
            for (int face = 0; face < 6; face++)
            {
                foreach (int corner in new[] { 0, 1, 2, 0, 2, 3 })
                    w.Write((ushort)(face * 4 + corner));
            }
        }
        #endregion

        #region Effects
        // Parameter classes and types, as in MonoGame's EffectParameterClass and EffectParameterType.
        const byte ScalarClass = 0, VectorClass = 1, MatrixClass = 2, ObjectClass = 3;
        const byte BoolType = 1, SingleType = 3, Texture2DType = 7, TextureCubeType = 9;

        /// <summary>
        /// Every parameter the game sets or reads by name, in index order: name, class, type, rows,
        /// columns, array elements. eMesh and eMaterial need WorldViewProjection (world, view,
        /// projection) and AmbientDiffuseReflectiveColor (ambient, diffuse, reflective); SkySphere
        /// needs CubeMap; cModel sets World, View and Projection; the rest are set when present.
        /// </summary>
        static readonly (string Name, byte Class, byte Type, byte Rows, byte Columns, int Elements)[] Parameters =
        {
            ("WorldViewProjection", MatrixClass, SingleType, 4, 4, 3),
            ("World", MatrixClass, SingleType, 4, 4, 0),
            ("View", MatrixClass, SingleType, 4, 4, 0),
            ("Projection", MatrixClass, SingleType, 4, 4, 0),
            ("AmbientDiffuseReflectiveColor", VectorClass, SingleType, 1, 3, 3),
            ("DiffuseColor", VectorClass, SingleType, 1, 3, 0),
            ("CameraPosition", VectorClass, SingleType, 1, 3, 0),
            ("SpecularPower", ScalarClass, SingleType, 1, 1, 0),
            ("AmbientAlpha", ScalarClass, SingleType, 1, 1, 0),
            ("TintAlpha", ScalarClass, SingleType, 1, 1, 0),
            ("TextureEnabled", ScalarClass, BoolType, 1, 1, 0),
            ("CubeMap", ObjectClass, TextureCubeType, 0, 0, 0),
            ("BasicTexture", ObjectClass, Texture2DType, 0, 0, 0),
        };

        // The vertex shader reads parameters 0-3 from vs_uniforms_vec4 (one vec4 a matrix column,
        // as MonoGame stores matrices transposed). The game sets either the WorldViewProjection
        // array (eMesh) or World, View and Projection (cModel, for the sky); the other set stays
        // zero and adds nothing. The last lines map D3D clip space to OpenGL, as MonoGame's own
        // shaders do with posFixup.
        const string VertexShader = """
            #version 110
            uniform vec4 vs_uniforms_vec4[24];
            uniform vec4 posFixup;
            attribute vec4 vs_v0;

            vec4 Transform(vec4 v, int row)
            {
                return vec4(dot(v, vs_uniforms_vec4[row]), dot(v, vs_uniforms_vec4[row + 1]),
                    dot(v, vs_uniforms_vec4[row + 2]), dot(v, vs_uniforms_vec4[row + 3]));
            }

            void main()
            {
                gl_Position = Transform(Transform(Transform(vs_v0, 0), 4), 8)
                    + Transform(Transform(Transform(vs_v0, 12), 16), 20);
                gl_Position.y = gl_Position.y * posFixup.y;
                gl_Position.xy += posFixup.zw * gl_Position.ww;
                gl_Position.z = gl_Position.z * 2.0 - gl_Position.w;
            }
            """;

        // A flat colour: ambient + diffuse * the model's diffuse colour, from parameters 4-5 in
        // ps_uniforms_vec4. The sky's effect gets no material, so it draws black.
        const string PixelShader = """
            #version 110
            uniform vec4 ps_uniforms_vec4[4];

            void main()
            {
                gl_FragColor = vec4(clamp(ps_uniforms_vec4[0].rgb + ps_uniforms_vec4[1].rgb * ps_uniforms_vec4[3].rgb, 0.0, 1.0), 1.0);
            }
            """;

        /// <summary>
        /// The EffectReader's data: the MGFX length and blob. The blob is the MGFX header (version
        /// 10, profile 0 = OpenGL, a key unique to this asset name, since MonoGame caches effects by
        /// key), the constant buffers, the two GLSL shaders, the parameters, one technique with one
        /// pass, and "MGFX" again at the end.
        /// </summary>
        static void WriteEffect(BinaryWriter xnb, string name)
        {
            var blob = new MemoryStream();
            using (var w = new BinaryWriter(blob, Encoding.UTF8, true))
            {
                w.Write(Encoding.ASCII.GetBytes("MGFX"));
                w.Write((byte)10);
                w.Write((byte)0);
                w.Write(EffectKey(name));

                // Constant buffers: GLSL uniform name, size in bytes, (parameter index, byte offset).
                w.Write(2);
                WriteConstantBuffer(w, "vs_uniforms_vec4", 384, (0, 0), (1, 192), (2, 256), (3, 320));
                WriteConstantBuffer(w, "ps_uniforms_vec4", 64, (4, 0), (5, 48));

                // Shaders: stage, GLSL, no samplers, constant buffer indices, vertex attributes
                // (name, usage Position, usage index, location).
                w.Write(2);
                WriteShader(w, true, VertexShader, 0);
                w.Write((byte)1);
                w.Write("vs_v0");
                w.Write((byte)0);
                w.Write((byte)0);
                w.Write((short)0);
                WriteShader(w, false, PixelShader, 1);
                w.Write((byte)0);

                w.Write(Parameters.Length);
                foreach (var p in Parameters)
                    WriteParameter(w, p.Name, p.Class, p.Type, p.Rows, p.Columns, p.Elements);

                // One technique, one pass: vertex shader 0, pixel shader 1, no render states.
                w.Write(1);
                w.Write("Placeholder");
                w.Write(0);
                w.Write(1);
                w.Write("P0");
                w.Write(0);
                w.Write(0);
                w.Write(1);
                w.Write(false);
                w.Write(false);
                w.Write(false);
                w.Write(Encoding.ASCII.GetBytes("MGFX"));
            }

            xnb.Write7BitEncodedInt(1);
            xnb.Write((int)blob.Length);
            xnb.Write(blob.ToArray());
        }

        static void WriteConstantBuffer(BinaryWriter w, string name, short size, params (int Index, ushort Offset)[] parameters)
        {
            w.Write(name);
            w.Write(size);
            w.Write(parameters.Length);
            foreach (var p in parameters)
            {
                w.Write(p.Index);
                w.Write(p.Offset);
            }
        }

        /// <summary>
        /// Stage, GLSL text, sampler count 0, then the constant buffer it uses. The caller adds the
        /// attribute list.
        /// </summary>
        static void WriteShader(BinaryWriter w, bool isVertexShader, string glsl, byte constantBuffer)
        {
            byte[] text = Encoding.ASCII.GetBytes(glsl + "\n");
            w.Write(isVertexShader);
            w.Write(text.Length);
            w.Write(text);
            w.Write((byte)0);
            w.Write((byte)1);
            w.Write(constantBuffer);
        }

        /// <summary>
        /// Class, type, name, semantic, no annotations, rows, columns, the array elements (each a
        /// nameless parameter of the same shape), no struct members, and for a plain number all
        /// its values (zero; OpenGL keeps bools as floats).
        /// </summary>
        static void WriteParameter(BinaryWriter w, string name, byte parameterClass, byte type, byte rows, byte columns, int elements)
        {
            w.Write(parameterClass);
            w.Write(type);
            w.Write(name);
            w.Write("");
            w.Write(0);
            w.Write(rows);
            w.Write(columns);
            w.Write(elements);
            for (int i = 0; i < elements; i++)
                WriteParameter(w, "", parameterClass, type, rows, columns, 0);
            w.Write(0);
            if (elements == 0 && parameterClass != ObjectClass)
            {
                for (int i = 0; i < rows * columns; i++)
                    w.Write(0f);
            }
        }

        /// <summary>
        /// A stable FNV-1a hash of the asset name (string.GetHashCode changes from run to run).
        /// </summary>
        static int EffectKey(string name)
        {
            uint hash = 2166136261;
            foreach (char c in name)
                hash = (hash ^ c) * 16777619;
            return (int)hash;
        }
        #endregion
    }
}
