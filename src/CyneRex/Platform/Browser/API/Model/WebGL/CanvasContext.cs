using System;

namespace CyneRex.Platform.Browser.API.Model.WebGL
{
    /// <summary>
    /// The comments give the matching WebGL parameter name for each member. Values are positional,
    /// so new members belong at the end.
    /// </summary>
    public enum WebGLPreference
    {
        Renderer,              // GL_RENDERER
        Vendor,                // GL_VENDOR
        Version,               // GL_VERSION
        ShadingLanguageVersion, // GL_SHADING_LANGUAGE_VERSION
        UnmaskedRenderer,      // UNMASKED_RENDERER_WEBGL
        UnmaskedVendor,        // UNMASKED_VENDOR_WEBGL

        /// <summary>
        /// The range and dimension members refer to parameters that return two numbers rather than
        /// one.
        /// </summary>
        AliasedLineWidthRange, // ALIASED_LINE_WIDTH_RANGE
        AliasedPointSizeRange, // ALIASED_POINT_SIZE_RANGE
        DepthBits,               // DEPTH_BITS
        MaxCombinedTextureImageUnits, // MAX_COMBINED_TEXTURE_IMAGE_UNITS
        MaxCubeMapTextureSize,       // MAX_CUBE_MAP_TEXTURE_SIZE
        MaxRenderBufferSize,         // MAX_RENDERBUFFER_SIZE
        MaxTextureImageUnits,        // MAX_TEXTURE_IMAGE_UNITS
        MaxTextureSize,              // MAX_TEXTURE_SIZE
        MaxVaryingVectors,           // MAX_VARYING_VECTORS
        MaxVertexAttribs,            // MAX_VERTEX_ATTRIBS
        MaxVertexTextureImageUnits,  // MAX_VERTEX_TEXTURE_IMAGE_UNITS
        MaxVertexUniformVectors,     // MAX_VERTEX_UNIFORM_VECTORS
        MaxFragmentUniformVectors,   // MAX_FRAGMENT_UNIFORM_VECTORS
        MaxViewportDims,             // MAX_VIEWPORT_DIMS
        SampleBuffers,                 // SAMPLE_BUFFERS
        Samples,                        // SAMPLES
        StencilBackValueMask,        // STENCIL_BACK_VALUE_MASK
        StencilBackWriteMask,        // STENCIL_BACK_WRITEMASK
        StencilValueMask,            // STENCIL_VALUE_MASK
        StencilWriteMask,            // STENCIL_WRITEMASK

        /// <summary>
        /// The members from here on carry WebGL 2 parameter names.
        /// </summary>
        MaxClientWaitTimeoutWebgl,             // MAX_CLIENT_WAIT_TIMEOUT_WEBGL
        MaxCombinedFragmentUniformComponents,   // MAX_COMBINED_FRAGMENT_UNIFORM_COMPONENTS
        MaxCombinedUniformBlocks,               // MAX_COMBINED_UNIFORM_BLOCKS
        MaxCombinedVertexUniformComponents,     // MAX_COMBINED_VERTEX_UNIFORM_COMPONENTS
        MaxElementIndex,                         // MAX_ELEMENT_INDEX
        MaxFragmentInputComponents,              // MAX_FRAGMENT_INPUT_COMPONENTS
        MaxFragmentUniformBlocks,                // MAX_FRAGMENT_UNIFORM_BLOCKS
        MaxFragmentUniformComponents,           // MAX_FRAGMENT_UNIFORM_COMPONENTS
        MaxSamples,                             // MAX_SAMPLES
        MaxServerWaitTimeout,                  // MAX_SERVER_WAIT_TIMEOUT
        MaxTextureLodBias,                      // MAX_TEXTURE_LOD_BIAS
        MaxTransformFeedbackInterleavedComponents, // MAX_TRANSFORM_FEEDBACK_INTERLEAVED_COMPONENTS
        MaxTransformFeedbackSeparateComponents,   // MAX_TRANSFORM_FEEDBACK_SEPARATE_COMPONENTS
        MaxUniformBufferBindings,               // MAX_UNIFORM_BUFFER_BINDINGS
        MaxVaryingComponents,                    // MAX_VARYING_COMPONENTS
        MaxVertexOutputComponents,              // MAX_VERTEX_OUTPUT_COMPONENTS
        MaxVertexUniformBlocks,                 // MAX_VERTEX_UNIFORM_BLOCKS
        MaxVertexUniformComponents,             // MAX_VERTEX_UNIFORM_COMPONENTS
        UniformBufferOffsetAlignment,            // UNIFORM_BUFFER_OFFSET_ALIGNMENT

        /// <summary>
        /// The members from here down have no parameter name beside them. Their mapping is not
        /// shown in these files.
        /// </summary>
        MaxAnisotropy,
        Antialiasing,
        SubpixelBits,
        RedBits,
        GreenBits,
        BlueBits,
        AlphaBits,
        StencilBits,
        MaxElementsIndices,
        MaxElementsVertices,
        MaxProgramTexelOffset,
        MaxTransformFeedbackSeparateAttribs,
        MinProgramTexelOffset,
        Max3DTextureSize,
        MaxArrayTextureLayers,
        MaxUniformBlockSize,

        /// <summary>
        /// These are kept separate from Version and ShadingLanguageVersion, so values can differ
        /// between the two context versions.
        /// </summary>
        Version2,
        ShadingLanguageVersion2
    }

    /// <summary>
    /// Member names keep the exact extension strings, including case and underscores. Renaming one
    /// therefore changes the text its name would produce.
    /// </summary>
    public enum WebGLExtension
    {
        ANGLE_instanced_arrays,
        EXT_blend_minmax,
        EXT_color_buffer_float,
        EXT_color_buffer_half_float,
        EXT_float_blend,
        EXT_frag_depth,
        EXT_sRGB,
        EXT_shader_texture_lod,
        EXT_texture_compression_bptc,
        EXT_texture_filter_anisotropic,
        EXT_disjoint_timer_query,
        KHR_parallel_shader_compile,
        OES_element_index_uint,
        OES_standard_derivatives,
        OES_texture_float,
        OES_texture_float_linear,
        OES_texture_half_float,
        OES_texture_half_float_linear,
        OES_vertex_array_object,
        WEBGL_color_buffer_float,
        WEBGL_compressed_texture_astc,
        WEBGL_compressed_texture_atc,
        WEBGL_compressed_texture_etc,
        WEBGL_compressed_texture_etc1,
        WEBGL_compressed_texture_pvrtc,
        WEBGL_compressed_texture_s3tc,
        WEBGL_compressed_texture_s3tc_srgb,
        WEBGL_debug_renderer_info,
        WEBGL_debug_shaders,
        WEBGL_depth_texture,
        WEBGL_draw_buffers,
        WEBGL_lose_context
    }

    // Контекст холста
    public enum CanvasContext
    {
        /// <summary>
        /// The comments give the context id string for each member. Canvas2D is 0 and is the
        /// default value.
        /// </summary>
        Canvas2D,                   // "2d"
        BitmapRenderer,            // "bitmaprenderer"
        ExperimentalWebGL1,       // "experimental-webgl"
        /// <summary>
        /// The experimental ids are separate members from the standard webgl ids, so each id maps
        /// to its own value.
        /// </summary>
        ExperimentalWebGL2,       // "experimental-webgl2"
        WebGL1,                   // "webgl"
        WebGL2                    // "webgl2"
    }
     
    public enum ShaderType
    {
        Vertex,
        Fragment
    }

    public enum ShaderPrecisionType
    {
        /// <summary>
        /// These six members follow the float and int precision names in the order low, medium,
        /// high.
        /// </summary>
        LowFloat, // LOW_FLOAT
        MediumFloat, // MEDIUM_FLOAT
        HighFloat, // HIGH_FLOAT
        LowInt, // LOW_INT
        MediumInt, // MEDIUM_INT
        HighInt // HIGH_INT
    }
}
