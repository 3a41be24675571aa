// Tests: J25 Street school (the exam paper is written on by a pen dragged over it, and keeps it in its save data).
using System.Collections.Generic;
using DRATEREX.Town.Core;
using DRATEREX.Town.Street;
using SVGImporter;
using TownHost;
using TownHost.Town;
using UnityEngine;
using Xunit;

namespace TownTests
{
    [Collection("Engine")]
    public class StreetSchoolTests
    {
        private static readonly SVGAsset Blank = StreetPurposes.PaperBlank;
        private static readonly SVGAsset[] Written = StreetPurposes.PaperWritten;

        private static SchoolExamPaper MakePaper(StreetTestWorld world, Vector2 position)
        {
            return world.MakeItem<SchoolExamPaper>("ExamPaper", position, StreetPurposes.SetUpExamPaper);
        }

        [Fact]
        public void PenDraggedOverTheExamPaperWritesOnItAndTheSaveKeepsIt()
        {
            using (StreetTestWorld world = new StreetTestWorld("PickUpItem", "DropItem"))
            {
                SchoolExamPaper paper = MakePaper(world, new Vector2(-2f, 0f));
                world.MakeItem<SchoolPenItem>("Pen", new Vector2(2f, 2f));
                SVGRenderer art = (SVGRenderer)paper.Get("currentSVGRender");
                Assert.Equal(Blank, art.vectorGraphics);

                // The pen passes over the paper and is put down beside it.
                world.Drag(new Vector2(2f, 2f), new Vector2(2f, -2f), 4);
                Assert.Equal(Blank, art.vectorGraphics);
                world.Drag(new Vector2(2f, -2f), new Vector2(-2f, 0f), 8);
                Engine.RunFor(1f);

                Assert.Contains(art.vectorGraphics, Written);
                ExamPaperSaveData saved = Assert.IsType<ExamPaperSaveData>(paper.GetSaveData());
                Assert.Equal(art.vectorGraphics, Written[saved.paperIndex]);

                // A paper loaded from that save shows the same writing.
                SchoolExamPaper loaded = MakePaper(world, new Vector2(4f, 0f));
                loaded.ApplySaveData(saved);
                Assert.Equal(art.vectorGraphics, ((SVGRenderer)loaded.Get("currentSVGRender")).vectorGraphics);
            }
        }
    }
}
