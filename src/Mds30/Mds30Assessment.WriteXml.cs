/*
 * Builds an in-memory XML document for one assessment object and saves it to the given path. A
 * declaration comes first, then a root element that starts out unattached. Each non-null property
 * is handed to WriteXml_Element together with the document, the root and a tag string spelled like
 * the property. Finally the root is attached and the document is written out. The method itself
 * assigns only FilePath, and it does so before any XML work. Properties are read in one fixed
 * listing that mostly groups items by letter prefix but puts a number of items after the main run,
 * so this listing, not the item names, decides call order. Nothing is saved unless every helper
 * call returns normally.
 */
using System;
using System.Xml;
namespace Mds30
{
    public partial class Mds30Assessment
    {
        /// <summary>
        /// Turns every non-null item property of this assessment into part of a fresh XmlDocument
        /// and saves that document to filepath. Each call starts from an empty document, so calling
        /// it twice with the same path replaces the first file instead of adding to it. The only
        /// return statement yields true, so the method never reports failure through its result. A
        /// failure in the helper or in Save surfaces as an exception, because nothing here catches
        /// one.
        /// </summary>
        public Boolean WriteXml(string filepath)
        {
            // FilePath is assigned before any XML is built, so it holds the new path even when a
            // later helper call or Save throws and no file is written. A caller that reads
            // FilePath afterwards cannot tell from it alone whether the save happened.
            FilePath = filepath;
            // A new, empty document is made on every call, so nothing from an earlier WriteXml
            // carries over and no nodes are shared between calls.
            XmlDocument Xmlfile = new XmlDocument();
            // Version 1.0 with a null encoding argument leaves the encoding attribute out of the
            // declaration, so Save falls back to its default UTF-8. The "yes" argument marks the
            // document standalone.
            XmlDeclaration declaration = Xmlfile.CreateXmlDeclaration("1.0", null, "yes");
            // The declaration is appended while the document is still empty because XmlDocument
            // accepts a declaration only as its first child. Appending it after the ASSESSMENT
            // element had been attached would throw.
            Xmlfile.AppendChild(declaration);
            // The root is created by Xmlfile, so it belongs to that document, but it stays
            // unattached while the item elements are added. Xmlfile.DocumentElement is null until
            // the root is appended just before saving.
            XmlNode ASSESSMENT =Xmlfile.CreateElement("ASSESSMENT");
             // Every block below has the same shape: one property is read, skipped if null, and
             // otherwise handed to WriteXml_Element with the document, the root and a tag string.
             // The guard and the tag string are separate tokens. Renaming a property therefore
             // leaves its tag unchanged, and a mistyped tag would still be paired with the right
             // value.
             if (ASMT_SYS_CD != null)
            {

                // Xmlfile is passed with the root on every call. XmlDocument refuses to append a
                // node created by one document to a node owned by another, so both arguments have
                // to come from the same document.
                this.WriteXml_Element(Xmlfile,ASSESSMENT, "ASMT_SYS_CD", (ASMT_SYS_CD));
            }
            // A null skips only this one block, and the listing carries on. A missing header field
            // leaves no placeholder, and the next non-null field is simply the next call. An empty
            // string is not null and passes the guard.
            if (ITM_SBST_CD != null)
            {

                this.WriteXml_Element(Xmlfile,ASSESSMENT, "ITM_SBST_CD", (ITM_SBST_CD));
            }
            // The item-set version and the specification version are checked independently. If
            // only one is set, that one is passed on and the other is skipped, since no block
            // looks at any property but its own.
            if (ITM_SET_VRSN_CD != null)
            {

                this.WriteXml_Element(Xmlfile,ASSESSMENT, "ITM_SET_VRSN_CD", (ITM_SET_VRSN_CD));
            }
            if (SPEC_VRSN_CD != null)
            {

                this.WriteXml_Element(Xmlfile,ASSESSMENT, "SPEC_VRSN_CD", (SPEC_VRSN_CD));
            }
            // No value is validated or reformatted here; whatever PRODN_TEST_CD holds is passed on
            // as it stands. Any range or format rule therefore has to be met before WriteXml is
            // called.
            if (PRODN_TEST_CD != null)
            {

                this.WriteXml_Element(Xmlfile,ASSESSMENT, "PRODN_TEST_CD", (PRODN_TEST_CD));
            }
            // STATE_CD and FAC_ID are separate guards. Either can reach the helper without the
            // other, and the method does not require either one to be present before saving.
            if (STATE_CD != null)
            {

                this.WriteXml_Element(Xmlfile,ASSESSMENT, "STATE_CD", (STATE_CD));
            }
            if (FAC_ID != null)
            {

                this.WriteXml_Element(Xmlfile,ASSESSMENT, "FAC_ID", (FAC_ID));
            }
            // The vendor fields are read here in the order ID, email address, product name,
            // product version. SFTWR_VNDR_NAME is read much later, after A1550Z, so with all five
            // set the helper receives the vendor name long after the other four.
            if (SFTWR_VNDR_ID != null)
            {

                this.WriteXml_Element(Xmlfile,ASSESSMENT, "SFTWR_VNDR_ID", (SFTWR_VNDR_ID));
            }
            if (SFTWR_VNDR_EMAIL_ADR != null)
            {

                this.WriteXml_Element(Xmlfile,ASSESSMENT, "SFTWR_VNDR_EMAIL_ADR", (SFTWR_VNDR_EMAIL_ADR));
            }
            if (SFTWR_PROD_NAME != null)
            {

                this.WriteXml_Element(Xmlfile,ASSESSMENT, "SFTWR_PROD_NAME", (SFTWR_PROD_NAME));
            }
            if (SFTWR_PROD_VRSN_CD != null)
            {

                this.WriteXml_Element(Xmlfile,ASSESSMENT, "SFTWR_PROD_VRSN_CD", (SFTWR_PROD_VRSN_CD));
            }
            // FAC_DOC_ID closes the run of submission and facility fields. The next block starts
            // the lettered assessment items with A0100A.
            if (FAC_DOC_ID != null)
            {

                this.WriteXml_Element(Xmlfile,ASSESSMENT, "FAC_DOC_ID", (FAC_DOC_ID));
            }
            // A0100A to A0100C are three independent checks in letter order. If A0100B is null,
            // the call for A0100C comes straight after the one for A0100A.
            if (A0100A != null)
            {

                this.WriteXml_Element(Xmlfile,ASSESSMENT, "A0100A", (A0100A));
            }
            if (A0100B != null)
            {

                this.WriteXml_Element(Xmlfile,ASSESSMENT, "A0100B", (A0100B));
            }
            if (A0100C != null)
            {

                this.WriteXml_Element(Xmlfile,ASSESSMENT, "A0100C", (A0100C));
            }
            // A0200 stands alone between the A0100 group and the A0500 group. A0310A to A0310D,
            // whose numbers fall between these, are read further down after A1300D.
            if (A0200 != null)
            {

                this.WriteXml_Element(Xmlfile,ASSESSMENT, "A0200", (A0200));
            }
            // The four A0500 parts are read A to D. Any subset may be non-null, and each non-null
            // part produces one helper call, so between zero and four calls come out of this
            // group.
            if (A0500A != null)
            {

                this.WriteXml_Element(Xmlfile,ASSESSMENT, "A0500A", (A0500A));
            }
            if (A0500B != null)
            {

                this.WriteXml_Element(Xmlfile,ASSESSMENT, "A0500B", (A0500B));
            }
            if (A0500C != null)
            {

                this.WriteXml_Element(Xmlfile,ASSESSMENT, "A0500C", (A0500C));
            }
            if (A0500D != null)
            {

                this.WriteXml_Element(Xmlfile,ASSESSMENT, "A0500D", (A0500D));
            }
            // A0600A and A0600B follow the A0500 group in number order.
            if (A0600A != null)
            {

                this.WriteXml_Element(Xmlfile,ASSESSMENT, "A0600A", (A0600A));
            }
            if (A0600B != null)
            {

                this.WriteXml_Element(Xmlfile,ASSESSMENT, "A0600B", (A0600B));
            }
            // A0700, A0800 and A0900 are single items with no lettered parts, so each of them gets
            // exactly one guard.
            if (A0700 != null)
            {

                this.WriteXml_Element(Xmlfile,ASSESSMENT, "A0700", (A0700));
            }
            if (A0800 != null)
            {

                this.WriteXml_Element(Xmlfile,ASSESSMENT, "A0800", (A0800));
            }
            if (A0900 != null)
            {

                this.WriteXml_Element(Xmlfile,ASSESSMENT, "A0900", (A0900));
            }
            // Six separate checks cover A1000A to A1000F. Any combination of them may be set
            // together, because nothing compares one part with another.
            if (A1000A != null)
            {

                this.WriteXml_Element(Xmlfile,ASSESSMENT, "A1000A", (A1000A));
            }
            if (A1000B != null)
            {

                this.WriteXml_Element(Xmlfile,ASSESSMENT, "A1000B", (A1000B));
            }
            if (A1000C != null)
            {

                this.WriteXml_Element(Xmlfile,ASSESSMENT, "A1000C", (A1000C));
            }
            if (A1000D != null)
            {

                this.WriteXml_Element(Xmlfile,ASSESSMENT, "A1000D", (A1000D));
            }
            if (A1000E != null)
            {

                this.WriteXml_Element(Xmlfile,ASSESSMENT, "A1000E", (A1000E));
            }
            if (A1000F != null)
            {

                this.WriteXml_Element(Xmlfile,ASSESSMENT, "A1000F", (A1000F));
            }
            // A1100A and A1100B are read as a pair but guarded one at a time.
            if (A1100A != null)
            {

                this.WriteXml_Element(Xmlfile,ASSESSMENT, "A1100A", (A1100A));
            }
            if (A1100B != null)
            {

                this.WriteXml_Element(Xmlfile,ASSESSMENT, "A1100B", (A1100B));
            }
            // A1200 is a single item between the A1100 pair and the A1300 group.
            if (A1200 != null)
            {

                this.WriteXml_Element(Xmlfile,ASSESSMENT, "A1200", (A1200));
            }
            // The four A1300 parts are read A to D. With A1300A and A1300D set and the middle two
            // null, the helper gets two calls in a row for this group.
            if (A1300A != null)
            {

                this.WriteXml_Element(Xmlfile,ASSESSMENT, "A1300A", (A1300A));
            }
            if (A1300B != null)
            {

                this.WriteXml_Element(Xmlfile,ASSESSMENT, "A1300B", (A1300B));
            }
            if (A1300C != null)
            {

                this.WriteXml_Element(Xmlfile,ASSESSMENT, "A1300C", (A1300C));
            }
            if (A1300D != null)
            {

                this.WriteXml_Element(Xmlfile,ASSESSMENT, "A1300D", (A1300D));
            }
            // A0310A to A0310D come after A1300D rather than beside A0200. A0310E is read only
            // after M0100Z, and A0310F only after SFTWR_VNDR_NAME. With A0310A, A0310E and A0310F
            // all set, they reach the helper in that order but separated by hundreds of other
            // calls.
            if (A0310A != null)
            {

                this.WriteXml_Element(Xmlfile,ASSESSMENT, "A0310A", (A0310A));
            }
            if (A0310B != null)
            {

                this.WriteXml_Element(Xmlfile,ASSESSMENT, "A0310B", (A0310B));
            }
            if (A0310C != null)
            {

                this.WriteXml_Element(Xmlfile,ASSESSMENT, "A0310C", (A0310C));
            }
            if (A0310D != null)
            {

                this.WriteXml_Element(Xmlfile,ASSESSMENT, "A0310D", (A0310D));
            }
            // A0410 follows the A0310 group here rather than sitting near A0400-numbered items
            // elsewhere in the listing.
            if (A0410 != null)
            {

                this.WriteXml_Element(Xmlfile,ASSESSMENT, "A0410", (A0410));
            }
            // A2400A to A2400C are read before A1500 to A2300, so within section A this group
            // comes ahead of items with lower numbers.
            if (A2400A != null)
            {

                this.WriteXml_Element(Xmlfile,ASSESSMENT, "A2400A", (A2400A));
            }
            if (A2400B != null)
            {

                this.WriteXml_Element(Xmlfile,ASSESSMENT, "A2400B", (A2400B));
            }
            if (A2400C != null)
            {

                this.WriteXml_Element(Xmlfile,ASSESSMENT, "A2400C", (A2400C));
            }
            // A1500 to A2300 follow A2400C, so numbering restarts lower here. The order of the
            // blocks, not the item numbers, sets the order of the calls.
            if (A1500 != null)
            {

                this.WriteXml_Element(Xmlfile,ASSESSMENT, "A1500", (A1500));
            }
            if (A1600 != null)
            {

                this.WriteXml_Element(Xmlfile,ASSESSMENT, "A1600", (A1600));
            }
            if (A1700 != null)
            {

                this.WriteXml_Element(Xmlfile,ASSESSMENT, "A1700", (A1700));
            }
            if (A1800 != null)
            {

                this.WriteXml_Element(Xmlfile,ASSESSMENT, "A1800", (A1800));
            }
            if (A2000 != null)
            {

                this.WriteXml_Element(Xmlfile,ASSESSMENT, "A2000", (A2000));
            }
            // A2100, A2200 and A2300 end the main run of section A. A1550A to A1550Z are read much
            // later, after I8000J.
            if (A2100 != null)
            {

                this.WriteXml_Element(Xmlfile,ASSESSMENT, "A2100", (A2100));
            }
            if (A2200 != null)
            {

                this.WriteXml_Element(Xmlfile,ASSESSMENT, "A2200", (A2200));
            }
            if (A2300 != null)
            {

                this.WriteXml_Element(Xmlfile,ASSESSMENT, "A2300", (A2300));
            }
            // Section B items are read in ascending number order from B0100 to B1200, each under
            // its own null guard.
            if (B0100 != null)
            {

                this.WriteXml_Element(Xmlfile,ASSESSMENT, "B0100", (B0100));
            }
            if (B0200 != null)
            {

                this.WriteXml_Element(Xmlfile,ASSESSMENT, "B0200", (B0200));
            }
            if (B0300 != null)
            {

                this.WriteXml_Element(Xmlfile,ASSESSMENT, "B0300", (B0300));
            }
            // B0600 to B0800 follow B0300 directly in this listing.
            if (B0600 != null)
            {

                this.WriteXml_Element(Xmlfile,ASSESSMENT, "B0600", (B0600));
            }
            if (B0700 != null)
            {

                this.WriteXml_Element(Xmlfile,ASSESSMENT, "B0700", (B0700));
            }
            if (B0800 != null)
            {

                this.WriteXml_Element(Xmlfile,ASSESSMENT, "B0800", (B0800));
            }
            // B1000 and B1200 close section B. The next block begins section C.
            if (B1000 != null)
            {

                this.WriteXml_Element(Xmlfile,ASSESSMENT, "B1000", (B1000));
            }
            if (B1200 != null)
            {

                this.WriteXml_Element(Xmlfile,ASSESSMENT, "B1200", (B1200));
            }
            // C0100 and C0200 are single items read before the lettered C0300 and C0400 groups.
            if (C0100 != null)
            {

                this.WriteXml_Element(Xmlfile,ASSESSMENT, "C0100", (C0100));
            }
            if (C0200 != null)
            {

                this.WriteXml_Element(Xmlfile,ASSESSMENT, "C0200", (C0200));
            }
            // C0300A to C0300C are independent, so the helper receives as many of them as are
            // non-null, from zero to three.
            if (C0300A != null)
            {

                this.WriteXml_Element(Xmlfile,ASSESSMENT, "C0300A", (C0300A));
            }
            if (C0300B != null)
            {

                this.WriteXml_Element(Xmlfile,ASSESSMENT, "C0300B", (C0300B));
            }
            if (C0300C != null)
            {

                this.WriteXml_Element(Xmlfile,ASSESSMENT, "C0300C", (C0300C));
            }
            // The C0400 parts follow the same A to C pattern as C0300 and are guarded the same
            // way.
            if (C0400A != null)
            {

                this.WriteXml_Element(Xmlfile,ASSESSMENT, "C0400A", (C0400A));
            }
            if (C0400B != null)
            {

                this.WriteXml_Element(Xmlfile,ASSESSMENT, "C0400B", (C0400B));
            }
            if (C0400C != null)
            {

                this.WriteXml_Element(Xmlfile,ASSESSMENT, "C0400C", (C0400C));
            }
            // C0500 to C0800 are single items read in number order.
            if (C0500 != null)
            {

                this.WriteXml_Element(Xmlfile,ASSESSMENT, "C0500", (C0500));
            }
            if (C0600 != null)
            {

                this.WriteXml_Element(Xmlfile,ASSESSMENT, "C0600", (C0600));
            }
            if (C0700 != null)
            {

                this.WriteXml_Element(Xmlfile,ASSESSMENT, "C0700", (C0700));
            }
            if (C0800 != null)
            {

                this.WriteXml_Element(Xmlfile,ASSESSMENT, "C0800", (C0800));
            }
            // C0900A to C0900D are read in letter order before their Z-suffixed companion.
            if (C0900A != null)
            {

                this.WriteXml_Element(Xmlfile,ASSESSMENT, "C0900A", (C0900A));
            }
            if (C0900B != null)
            {

                this.WriteXml_Element(Xmlfile,ASSESSMENT, "C0900B", (C0900B));
            }
            if (C0900C != null)
            {

                this.WriteXml_Element(Xmlfile,ASSESSMENT, "C0900C", (C0900C));
            }
            if (C0900D != null)
            {

                this.WriteXml_Element(Xmlfile,ASSESSMENT, "C0900D", (C0900D));
            }
            // C0900Z is checked independently of C0900A to C0900D. If it and a lettered part are
            // both set, both are passed on, because the method enforces no exclusivity between
            // them.
            if (C0900Z != null)
            {

                this.WriteXml_Element(Xmlfile,ASSESSMENT, "C0900Z", (C0900Z));
            }
            // C1000 is a single item between the C0900 group and the C1300 group.
            if (C1000 != null)
            {

                this.WriteXml_Element(Xmlfile,ASSESSMENT, "C1000", (C1000));
            }
            // C1300A to C1300D are read A to D, each under its own guard.
            if (C1300A != null)
            {

                this.WriteXml_Element(Xmlfile,ASSESSMENT, "C1300A", (C1300A));
            }
            if (C1300B != null)
            {

                this.WriteXml_Element(Xmlfile,ASSESSMENT, "C1300B", (C1300B));
            }
            if (C1300C != null)
            {

                this.WriteXml_Element(Xmlfile,ASSESSMENT, "C1300C", (C1300C));
            }
            if (C1300D != null)
            {

                this.WriteXml_Element(Xmlfile,ASSESSMENT, "C1300D", (C1300D));
            }
            // C1600 closes section C, and the next block opens section D with D0100.
            if (C1600 != null)
            {

                this.WriteXml_Element(Xmlfile,ASSESSMENT, "C1600", (C1600));
            }
            // D0100 is read on its own before the paired D0200 items.
            if (D0100 != null)
            {

                this.WriteXml_Element(Xmlfile,ASSESSMENT, "D0100", (D0100));
            }
            // D0200 items come in numbered pairs, A1 then A2, through I1 and I2. The two halves of
            // a pair are adjacent calls, and either half may be passed alone when the other is
            // null. With only D0200B2 and D0200C1 set, the helper is called twice, with B2 first.
            if (D0200A1 != null)
            {

                this.WriteXml_Element(Xmlfile,ASSESSMENT, "D0200A1", (D0200A1));
            }
            if (D0200A2 != null)
            {

                this.WriteXml_Element(Xmlfile,ASSESSMENT, "D0200A2", (D0200A2));
            }
            if (D0200B1 != null)
            {

                this.WriteXml_Element(Xmlfile,ASSESSMENT, "D0200B1", (D0200B1));
            }
            if (D0200B2 != null)
            {

                this.WriteXml_Element(Xmlfile,ASSESSMENT, "D0200B2", (D0200B2));
            }
            if (D0200C1 != null)
            {

                this.WriteXml_Element(Xmlfile,ASSESSMENT, "D0200C1", (D0200C1));
            }
            if (D0200C2 != null)
            {

                this.WriteXml_Element(Xmlfile,ASSESSMENT, "D0200C2", (D0200C2));
            }
            if (D0200D1 != null)
            {

                this.WriteXml_Element(Xmlfile,ASSESSMENT, "D0200D1", (D0200D1));
            }
            if (D0200D2 != null)
            {

                this.WriteXml_Element(Xmlfile,ASSESSMENT, "D0200D2", (D0200D2));
            }
            // The pair pattern continues unchanged through E1 and E2. Each half keeps its own
            // guard, so a set E2 with a null E1 still yields one call.
            if (D0200E1 != null)
            {

                this.WriteXml_Element(Xmlfile,ASSESSMENT, "D0200E1", (D0200E1));
            }
            if (D0200E2 != null)
            {

                this.WriteXml_Element(Xmlfile,ASSESSMENT, "D0200E2", (D0200E2));
            }
            if (D0200F1 != null)
            {

                this.WriteXml_Element(Xmlfile,ASSESSMENT, "D0200F1", (D0200F1));
            }
            if (D0200F2 != null)
            {

                this.WriteXml_Element(Xmlfile,ASSESSMENT, "D0200F2", (D0200F2));
            }
            if (D0200G1 != null)
            {

                this.WriteXml_Element(Xmlfile,ASSESSMENT, "D0200G1", (D0200G1));
            }
            if (D0200G2 != null)
            {

                this.WriteXml_Element(Xmlfile,ASSESSMENT, "D0200G2", (D0200G2));
            }
            if (D0200H1 != null)
            {

                this.WriteXml_Element(Xmlfile,ASSESSMENT, "D0200H1", (D0200H1));
            }
            if (D0200H2 != null)
            {

                this.WriteXml_Element(Xmlfile,ASSESSMENT, "D0200H2", (D0200H2));
            }
            // D0200I1 and D0200I2 are the last pair of this run, and D0300 is read next.
            if (D0200I1 != null)
            {

                this.WriteXml_Element(Xmlfile,ASSESSMENT, "D0200I1", (D0200I1));
            }
            if (D0200I2 != null)
            {

                this.WriteXml_Element(Xmlfile,ASSESSMENT, "D0200I2", (D0200I2));
            }
            // D0300 and D0350 sit between the two paired runs and are guarded like any single
            // item.
            if (D0300 != null)
            {

                this.WriteXml_Element(Xmlfile,ASSESSMENT, "D0300", (D0300));
            }
            if (D0350 != null)
            {

                this.WriteXml_Element(Xmlfile,ASSESSMENT, "D0350", (D0350));
            }
            // D0500 items follow the same 1-then-2 pairing as D0200, letter by letter. With every
            // part set, A1, A2, B1, B2 and so on are handed over in that order.
            if (D0500A1 != null)
            {

                this.WriteXml_Element(Xmlfile,ASSESSMENT, "D0500A1", (D0500A1));
            }
            if (D0500A2 != null)
            {

                this.WriteXml_Element(Xmlfile,ASSESSMENT, "D0500A2", (D0500A2));
            }
            if (D0500B1 != null)
            {

                this.WriteXml_Element(Xmlfile,ASSESSMENT, "D0500B1", (D0500B1));
            }
            if (D0500B2 != null)
            {

                this.WriteXml_Element(Xmlfile,ASSESSMENT, "D0500B2", (D0500B2));
            }
            if (D0500C1 != null)
            {

                this.WriteXml_Element(Xmlfile,ASSESSMENT, "D0500C1", (D0500C1));
            }
            if (D0500C2 != null)
            {

                this.WriteXml_Element(Xmlfile,ASSESSMENT, "D0500C2", (D0500C2));
            }
            if (D0500D1 != null)
            {

                this.WriteXml_Element(Xmlfile,ASSESSMENT, "D0500D1", (D0500D1));
            }
            if (D0500D2 != null)
            {

                this.WriteXml_Element(Xmlfile,ASSESSMENT, "D0500D2", (D0500D2));
            }
            // D0500E1 and D0500E2 keep the pairing. Nothing links the value of one half to the
            // other, so either may be set alone.
            if (D0500E1 != null)
            {

                this.WriteXml_Element(Xmlfile,ASSESSMENT, "D0500E1", (D0500E1));
            }
            if (D0500E2 != null)
            {

                this.WriteXml_Element(Xmlfile,ASSESSMENT, "D0500E2", (D0500E2));
            }
            if (D0500F1 != null)
            {

                this.WriteXml_Element(Xmlfile,ASSESSMENT, "D0500F1", (D0500F1));
            }
            if (D0500F2 != null)
            {

                this.WriteXml_Element(Xmlfile,ASSESSMENT, "D0500F2", (D0500F2));
            }
            if (D0500G1 != null)
            {

                this.WriteXml_Element(Xmlfile,ASSESSMENT, "D0500G1", (D0500G1));
            }
            if (D0500G2 != null)
            {

                this.WriteXml_Element(Xmlfile,ASSESSMENT, "D0500G2", (D0500G2));
            }
            if (D0500H1 != null)
            {

                this.WriteXml_Element(Xmlfile,ASSESSMENT, "D0500H1", (D0500H1));
            }
            if (D0500H2 != null)
            {

                this.WriteXml_Element(Xmlfile,ASSESSMENT, "D0500H2", (D0500H2));
            }
            if (D0500I1 != null)
            {

                this.WriteXml_Element(Xmlfile,ASSESSMENT, "D0500I1", (D0500I1));
            }
            if (D0500I2 != null)
            {

                this.WriteXml_Element(Xmlfile,ASSESSMENT, "D0500I2", (D0500I2));
            }
            // D0500J1 and D0500J2 have no counterpart in the D0200 run, which stops at I2, so this
            // run yields up to two more calls than that one.
            if (D0500J1 != null)
            {

                this.WriteXml_Element(Xmlfile,ASSESSMENT, "D0500J1", (D0500J1));
            }
            if (D0500J2 != null)
            {

                this.WriteXml_Element(Xmlfile,ASSESSMENT, "D0500J2", (D0500J2));
            }
            // D0600 and D0650 close section D.
            if (D0600 != null)
            {

                this.WriteXml_Element(Xmlfile,ASSESSMENT, "D0600", (D0600));
            }
            if (D0650 != null)
            {

                this.WriteXml_Element(Xmlfile,ASSESSMENT, "D0650", (D0650));
            }
            // E0100A and E0100B are read before E0100Z, and all three are independent guards.
            if (E0100A != null)
            {

                this.WriteXml_Element(Xmlfile,ASSESSMENT, "E0100A", (E0100A));
            }
            if (E0100B != null)
            {

                this.WriteXml_Element(Xmlfile,ASSESSMENT, "E0100B", (E0100B));
            }
            // E0100Z can be passed on together with E0100A or E0100B, since no block here tests
            // the others before writing.
            if (E0100Z != null)
            {

                this.WriteXml_Element(Xmlfile,ASSESSMENT, "E0100Z", (E0100Z));
            }
            // E0200A to E0200C are three parts read in letter order.
            if (E0200A != null)
            {

                this.WriteXml_Element(Xmlfile,ASSESSMENT, "E0200A", (E0200A));
            }
            if (E0200B != null)
            {

                this.WriteXml_Element(Xmlfile,ASSESSMENT, "E0200B", (E0200B));
            }
            if (E0200C != null)
            {

                this.WriteXml_Element(Xmlfile,ASSESSMENT, "E0200C", (E0200C));
            }
            // E0300 is a single item between the E0200 and E0500 groups.
            if (E0300 != null)
            {

                this.WriteXml_Element(Xmlfile,ASSESSMENT, "E0300", (E0300));
            }
            // E0500A to E0500C follow the same three-part A to C pattern.
            if (E0500A != null)
            {

                this.WriteXml_Element(Xmlfile,ASSESSMENT, "E0500A", (E0500A));
            }
            if (E0500B != null)
            {

                this.WriteXml_Element(Xmlfile,ASSESSMENT, "E0500B", (E0500B));
            }
            if (E0500C != null)
            {

                this.WriteXml_Element(Xmlfile,ASSESSMENT, "E0500C", (E0500C));
            }
            // E0600A to E0600C repeat that pattern once more.
            if (E0600A != null)
            {

                this.WriteXml_Element(Xmlfile,ASSESSMENT, "E0600A", (E0600A));
            }
            if (E0600B != null)
            {

                this.WriteXml_Element(Xmlfile,ASSESSMENT, "E0600B", (E0600B));
            }
            if (E0600C != null)
            {

                this.WriteXml_Element(Xmlfile,ASSESSMENT, "E0600C", (E0600C));
            }
            // E0800 and E0900 are single items read one after the other.
            if (E0800 != null)
            {

                this.WriteXml_Element(Xmlfile,ASSESSMENT, "E0800", (E0800));
            }
            if (E0900 != null)
            {

                this.WriteXml_Element(Xmlfile,ASSESSMENT, "E0900", (E0900));
            }
            // E1000A and E1000B are a two-part group, each with its own guard.
            if (E1000A != null)
            {

                this.WriteXml_Element(Xmlfile,ASSESSMENT, "E1000A", (E1000A));
            }
            if (E1000B != null)
            {

                this.WriteXml_Element(Xmlfile,ASSESSMENT, "E1000B", (E1000B));
            }
            // E1100 closes section E. F0300 opens section F in the next block.
            if (E1100 != null)
            {

                this.WriteXml_Element(Xmlfile,ASSESSMENT, "E1100", (E1100));
            }
            // F0300 comes first in section F and is read on its own.
            if (F0300 != null)
            {

                this.WriteXml_Element(Xmlfile,ASSESSMENT, "F0300", (F0300));
            }
            // F0400A to F0400H are eight independent parts, so the helper receives between zero
            // and eight calls from this group.
            if (F0400A != null)
            {

                this.WriteXml_Element(Xmlfile,ASSESSMENT, "F0400A", (F0400A));
            }
            if (F0400B != null)
            {

                this.WriteXml_Element(Xmlfile,ASSESSMENT, "F0400B", (F0400B));
            }
            if (F0400C != null)
            {

                this.WriteXml_Element(Xmlfile,ASSESSMENT, "F0400C", (F0400C));
            }
            if (F0400D != null)
            {

                this.WriteXml_Element(Xmlfile,ASSESSMENT, "F0400D", (F0400D));
            }
            // F0400E to F0400H continue the letter order with no break.
            if (F0400E != null)
            {

                this.WriteXml_Element(Xmlfile,ASSESSMENT, "F0400E", (F0400E));
            }
            if (F0400F != null)
            {

                this.WriteXml_Element(Xmlfile,ASSESSMENT, "F0400F", (F0400F));
            }
            if (F0400G != null)
            {

                this.WriteXml_Element(Xmlfile,ASSESSMENT, "F0400G", (F0400G));
            }
            if (F0400H != null)
            {

                this.WriteXml_Element(Xmlfile,ASSESSMENT, "F0400H", (F0400H));
            }
            // F0500A to F0500H mirror the F0400 group letter for letter, and each part is guarded
            // separately.
            if (F0500A != null)
            {

                this.WriteXml_Element(Xmlfile,ASSESSMENT, "F0500A", (F0500A));
            }
            if (F0500B != null)
            {

                this.WriteXml_Element(Xmlfile,ASSESSMENT, "F0500B", (F0500B));
            }
            if (F0500C != null)
            {

                this.WriteXml_Element(Xmlfile,ASSESSMENT, "F0500C", (F0500C));
            }
            if (F0500D != null)
            {

                this.WriteXml_Element(Xmlfile,ASSESSMENT, "F0500D", (F0500D));
            }
            if (F0500E != null)
            {

                this.WriteXml_Element(Xmlfile,ASSESSMENT, "F0500E", (F0500E));
            }
            if (F0500F != null)
            {

                this.WriteXml_Element(Xmlfile,ASSESSMENT, "F0500F", (F0500F));
            }
            if (F0500G != null)
            {

                this.WriteXml_Element(Xmlfile,ASSESSMENT, "F0500G", (F0500G));
            }
            if (F0500H != null)
            {

                this.WriteXml_Element(Xmlfile,ASSESSMENT, "F0500H", (F0500H));
            }
            // F0600 and F0700 are single items between the two lettered F groups.
            if (F0600 != null)
            {

                this.WriteXml_Element(Xmlfile,ASSESSMENT, "F0600", (F0600));
            }
            if (F0700 != null)
            {

                this.WriteXml_Element(Xmlfile,ASSESSMENT, "F0700", (F0700));
            }
            // F0800A to F0800T are twenty parts read in letter order, followed by F0800Z. The
            // method does not limit how many of them are set, so all twenty-one may be passed on.
            if (F0800A != null)
            {

                this.WriteXml_Element(Xmlfile,ASSESSMENT, "F0800A", (F0800A));
            }
            if (F0800B != null)
            {

                this.WriteXml_Element(Xmlfile,ASSESSMENT, "F0800B", (F0800B));
            }
            if (F0800C != null)
            {

                this.WriteXml_Element(Xmlfile,ASSESSMENT, "F0800C", (F0800C));
            }
            if (F0800D != null)
            {

                this.WriteXml_Element(Xmlfile,ASSESSMENT, "F0800D", (F0800D));
            }
            if (F0800E != null)
            {

                this.WriteXml_Element(Xmlfile,ASSESSMENT, "F0800E", (F0800E));
            }
            if (F0800F != null)
            {

                this.WriteXml_Element(Xmlfile,ASSESSMENT, "F0800F", (F0800F));
            }
            if (F0800G != null)
            {

                this.WriteXml_Element(Xmlfile,ASSESSMENT, "F0800G", (F0800G));
            }
            if (F0800H != null)
            {

                this.WriteXml_Element(Xmlfile,ASSESSMENT, "F0800H", (F0800H));
            }
            if (F0800I != null)
            {

                this.WriteXml_Element(Xmlfile,ASSESSMENT, "F0800I", (F0800I));
            }
            if (F0800J != null)
            {

                this.WriteXml_Element(Xmlfile,ASSESSMENT, "F0800J", (F0800J));
            }
            // F0800K to F0800T continue the same single-letter run. A null part here drops only
            // its own call.
            if (F0800K != null)
            {

                this.WriteXml_Element(Xmlfile,ASSESSMENT, "F0800K", (F0800K));
            }
            if (F0800L != null)
            {

                this.WriteXml_Element(Xmlfile,ASSESSMENT, "F0800L", (F0800L));
            }
            if (F0800M != null)
            {

                this.WriteXml_Element(Xmlfile,ASSESSMENT, "F0800M", (F0800M));
            }
            if (F0800N != null)
            {

                this.WriteXml_Element(Xmlfile,ASSESSMENT, "F0800N", (F0800N));
            }
            if (F0800O != null)
            {

                this.WriteXml_Element(Xmlfile,ASSESSMENT, "F0800O", (F0800O));
            }
            if (F0800P != null)
            {

                this.WriteXml_Element(Xmlfile,ASSESSMENT, "F0800P", (F0800P));
            }
            if (F0800Q != null)
            {

                this.WriteXml_Element(Xmlfile,ASSESSMENT, "F0800Q", (F0800Q));
            }
            if (F0800R != null)
            {

                this.WriteXml_Element(Xmlfile,ASSESSMENT, "F0800R", (F0800R));
            }
            if (F0800S != null)
            {

                this.WriteXml_Element(Xmlfile,ASSESSMENT, "F0800S", (F0800S));
            }
            if (F0800T != null)
            {

                this.WriteXml_Element(Xmlfile,ASSESSMENT, "F0800T", (F0800T));
            }
            // F0800Z comes after F0800T and is not checked against the lettered parts before it.
            if (F0800Z != null)
            {

                this.WriteXml_Element(Xmlfile,ASSESSMENT, "F0800Z", (F0800Z));
            }
            // G0300A to G0300E are five parts read in letter order. G0110 and G0120 are read far
            // later, after X1100E.
            if (G0300A != null)
            {

                this.WriteXml_Element(Xmlfile,ASSESSMENT, "G0300A", (G0300A));
            }
            if (G0300B != null)
            {

                this.WriteXml_Element(Xmlfile,ASSESSMENT, "G0300B", (G0300B));
            }
            if (G0300C != null)
            {

                this.WriteXml_Element(Xmlfile,ASSESSMENT, "G0300C", (G0300C));
            }
            if (G0300D != null)
            {

                this.WriteXml_Element(Xmlfile,ASSESSMENT, "G0300D", (G0300D));
            }
            if (G0300E != null)
            {

                this.WriteXml_Element(Xmlfile,ASSESSMENT, "G0300E", (G0300E));
            }
            // G0400A and G0400B are a pair with separate guards.
            if (G0400A != null)
            {

                this.WriteXml_Element(Xmlfile,ASSESSMENT, "G0400A", (G0400A));
            }
            if (G0400B != null)
            {

                this.WriteXml_Element(Xmlfile,ASSESSMENT, "G0400B", (G0400B));
            }
            // G0600A to G0600D are read before G0600Z.
            if (G0600A != null)
            {

                this.WriteXml_Element(Xmlfile,ASSESSMENT, "G0600A", (G0600A));
            }
            if (G0600B != null)
            {

                this.WriteXml_Element(Xmlfile,ASSESSMENT, "G0600B", (G0600B));
            }
            if (G0600C != null)
            {

                this.WriteXml_Element(Xmlfile,ASSESSMENT, "G0600C", (G0600C));
            }
            if (G0600D != null)
            {

                this.WriteXml_Element(Xmlfile,ASSESSMENT, "G0600D", (G0600D));
            }
            // G0600Z is independent of G0600A to G0600D. A set Z and a set lettered part both
            // reach the helper.
            if (G0600Z != null)
            {

                this.WriteXml_Element(Xmlfile,ASSESSMENT, "G0600Z", (G0600Z));
            }
            // G0900A and G0900B close section G in this part of the listing.
            if (G0900A != null)
            {

                this.WriteXml_Element(Xmlfile,ASSESSMENT, "G0900A", (G0900A));
            }
            if (G0900B != null)
            {

                this.WriteXml_Element(Xmlfile,ASSESSMENT, "G0900B", (G0900B));
            }
            // H0100A to H0100D are read in letter order, with H0100Z after them.
            if (H0100A != null)
            {

                this.WriteXml_Element(Xmlfile,ASSESSMENT, "H0100A", (H0100A));
            }
            if (H0100B != null)
            {

                this.WriteXml_Element(Xmlfile,ASSESSMENT, "H0100B", (H0100B));
            }
            if (H0100C != null)
            {

                this.WriteXml_Element(Xmlfile,ASSESSMENT, "H0100C", (H0100C));
            }
            if (H0100D != null)
            {

                this.WriteXml_Element(Xmlfile,ASSESSMENT, "H0100D", (H0100D));
            }
            // H0100Z follows H0100D and gets its own guard like every other field.
            if (H0100Z != null)
            {

                this.WriteXml_Element(Xmlfile,ASSESSMENT, "H0100Z", (H0100Z));
            }
            // H0200A to H0200C are read A to C.
            if (H0200A != null)
            {

                this.WriteXml_Element(Xmlfile,ASSESSMENT, "H0200A", (H0200A));
            }
            if (H0200B != null)
            {

                this.WriteXml_Element(Xmlfile,ASSESSMENT, "H0200B", (H0200B));
            }
            if (H0200C != null)
            {

                this.WriteXml_Element(Xmlfile,ASSESSMENT, "H0200C", (H0200C));
            }
            // H0300 to H0600 are single items in number order and close section H.
            if (H0300 != null)
            {

                this.WriteXml_Element(Xmlfile,ASSESSMENT, "H0300", (H0300));
            }
            if (H0400 != null)
            {

                this.WriteXml_Element(Xmlfile,ASSESSMENT, "H0400", (H0400));
            }
            if (H0500 != null)
            {

                this.WriteXml_Element(Xmlfile,ASSESSMENT, "H0500", (H0500));
            }
            if (H0600 != null)
            {

                this.WriteXml_Element(Xmlfile,ASSESSMENT, "H0600", (H0600));
            }
            if (I0100 != null)
            {

                this.WriteXml_Element(Xmlfile,ASSESSMENT, "I0100", (I0100));
            }
            if (I0200 != null)
            {

                this.WriteXml_Element(Xmlfile,ASSESSMENT, "I0200", (I0200));
            }
            if (I0300 != null)
            {

                this.WriteXml_Element(Xmlfile,ASSESSMENT, "I0300", (I0300));
            }
            if (I0400 != null)
            {

                this.WriteXml_Element(Xmlfile,ASSESSMENT, "I0400", (I0400));
            }
            if (I0500 != null)
            {

                this.WriteXml_Element(Xmlfile,ASSESSMENT, "I0500", (I0500));
            }
            if (I0600 != null)
            {

                this.WriteXml_Element(Xmlfile,ASSESSMENT, "I0600", (I0600));
            }
            if (I0700 != null)
            {

                this.WriteXml_Element(Xmlfile,ASSESSMENT, "I0700", (I0700));
            }
            // I0900 directly follows I0700 in this listing. With I0700, I0800 and I0900 all set,
            // the helper gets I0700 then I0900 here, and I0800 comes only after M1040D.
            if (I0900 != null)
            {

                this.WriteXml_Element(Xmlfile,ASSESSMENT, "I0900", (I0900));
            }
            // I1100 to I1500 are read in number order. I1550 and I1650 are handed over only after
            // I5950, near the end of the item fields.
            if (I1100 != null)
            {

                this.WriteXml_Element(Xmlfile,ASSESSMENT, "I1100", (I1100));
            }
            if (I1200 != null)
            {

                this.WriteXml_Element(Xmlfile,ASSESSMENT, "I1200", (I1200));
            }
            if (I1300 != null)
            {

                this.WriteXml_Element(Xmlfile,ASSESSMENT, "I1300", (I1300));
            }
            if (I1400 != null)
            {

                this.WriteXml_Element(Xmlfile,ASSESSMENT, "I1400", (I1400));
            }
            if (I1500 != null)
            {

                this.WriteXml_Element(Xmlfile,ASSESSMENT, "I1500", (I1500));
            }
            // I1700 follows I1500 here.
            if (I1700 != null)
            {

                this.WriteXml_Element(Xmlfile,ASSESSMENT, "I1700", (I1700));
            }
            // I2000 to I2400 are read in sequence. I2500 is read much later, after L0200G.
            if (I2000 != null)
            {

                this.WriteXml_Element(Xmlfile,ASSESSMENT, "I2000", (I2000));
            }
            if (I2100 != null)
            {

                this.WriteXml_Element(Xmlfile,ASSESSMENT, "I2100", (I2100));
            }
            if (I2200 != null)
            {

                this.WriteXml_Element(Xmlfile,ASSESSMENT, "I2200", (I2200));
            }
            if (I2300 != null)
            {

                this.WriteXml_Element(Xmlfile,ASSESSMENT, "I2300", (I2300));
            }
            if (I2400 != null)
            {

                this.WriteXml_Element(Xmlfile,ASSESSMENT, "I2400", (I2400));
            }
            // I2900 and I3100 to I3400 are read in number order.
            if (I2900 != null)
            {

                this.WriteXml_Element(Xmlfile,ASSESSMENT, "I2900", (I2900));
            }
            if (I3100 != null)
            {

                this.WriteXml_Element(Xmlfile,ASSESSMENT, "I3100", (I3100));
            }
            if (I3200 != null)
            {

                this.WriteXml_Element(Xmlfile,ASSESSMENT, "I3200", (I3200));
            }
            if (I3300 != null)
            {

                this.WriteXml_Element(Xmlfile,ASSESSMENT, "I3300", (I3300));
            }
            if (I3400 != null)
            {

                this.WriteXml_Element(Xmlfile,ASSESSMENT, "I3400", (I3400));
            }
            // I3700 to I4000 continue the ascending run.
            if (I3700 != null)
            {

                this.WriteXml_Element(Xmlfile,ASSESSMENT, "I3700", (I3700));
            }
            if (I3800 != null)
            {

                this.WriteXml_Element(Xmlfile,ASSESSMENT, "I3800", (I3800));
            }
            if (I3900 != null)
            {

                this.WriteXml_Element(Xmlfile,ASSESSMENT, "I3900", (I3900));
            }
            if (I4000 != null)
            {

                this.WriteXml_Element(Xmlfile,ASSESSMENT, "I4000", (I4000));
            }
            // I4200 to I4500 follow, each with its own null check.
            if (I4200 != null)
            {

                this.WriteXml_Element(Xmlfile,ASSESSMENT, "I4200", (I4200));
            }
            if (I4300 != null)
            {

                this.WriteXml_Element(Xmlfile,ASSESSMENT, "I4300", (I4300));
            }
            if (I4400 != null)
            {

                this.WriteXml_Element(Xmlfile,ASSESSMENT, "I4400", (I4400));
            }
            if (I4500 != null)
            {

                this.WriteXml_Element(Xmlfile,ASSESSMENT, "I4500", (I4500));
            }
            // I4800 to I5000 continue the run.
            if (I4800 != null)
            {

                this.WriteXml_Element(Xmlfile,ASSESSMENT, "I4800", (I4800));
            }
            if (I4900 != null)
            {

                this.WriteXml_Element(Xmlfile,ASSESSMENT, "I4900", (I4900));
            }
            if (I5000 != null)
            {

                this.WriteXml_Element(Xmlfile,ASSESSMENT, "I5000", (I5000));
            }
            // I5100 and I5200 are read here. I5250 is read after Z0150B, so it does not sit
            // between I5200 and I5300 in the call order.
            if (I5100 != null)
            {

                this.WriteXml_Element(Xmlfile,ASSESSMENT, "I5100", (I5100));
            }
            if (I5200 != null)
            {

                this.WriteXml_Element(Xmlfile,ASSESSMENT, "I5200", (I5200));
            }
            // I5300 is followed here by I5400. I5350 is read later, together with I5250 and I5950.
            if (I5300 != null)
            {

                this.WriteXml_Element(Xmlfile,ASSESSMENT, "I5300", (I5300));
            }
            if (I5400 != null)
            {

                this.WriteXml_Element(Xmlfile,ASSESSMENT, "I5400", (I5400));
            }
            if (I5500 != null)
            {

                this.WriteXml_Element(Xmlfile,ASSESSMENT, "I5500", (I5500));
            }
            if (I5600 != null)
            {

                this.WriteXml_Element(Xmlfile,ASSESSMENT, "I5600", (I5600));
            }
            if (I5700 != null)
            {

                this.WriteXml_Element(Xmlfile,ASSESSMENT, "I5700", (I5700));
            }
            if (I5800 != null)
            {

                this.WriteXml_Element(Xmlfile,ASSESSMENT, "I5800", (I5800));
            }
            // I5900 is read here, and I5950 is read much further down. With both set, the helper
            // gets I5900 first and I5950 hundreds of calls later.
            if (I5900 != null)
            {

                this.WriteXml_Element(Xmlfile,ASSESSMENT, "I5900", (I5900));
            }
            // I6000, I6100 and I6200 come before I6500. I6300 is read much later, after J0700.
            if (I6000 != null)
            {

                this.WriteXml_Element(Xmlfile,ASSESSMENT, "I6000", (I6000));
            }
            if (I6100 != null)
            {

                this.WriteXml_Element(Xmlfile,ASSESSMENT, "I6100", (I6100));
            }
            if (I6200 != null)
            {

                this.WriteXml_Element(Xmlfile,ASSESSMENT, "I6200", (I6200));
            }
            if (I6500 != null)
            {

                this.WriteXml_Element(Xmlfile,ASSESSMENT, "I6500", (I6500));
            }
            // I7900 is a single item before the I8000 parts.
            if (I7900 != null)
            {

                this.WriteXml_Element(Xmlfile,ASSESSMENT, "I7900", (I7900));
            }
            // I8000A to I8000F are read here. I8000G to I8000J are read later as a group, after
            // I0800.
            if (I8000A != null)
            {

                this.WriteXml_Element(Xmlfile,ASSESSMENT, "I8000A", (I8000A));
            }
            if (I8000B != null)
            {

                this.WriteXml_Element(Xmlfile,ASSESSMENT, "I8000B", (I8000B));
            }
            if (I8000C != null)
            {

                this.WriteXml_Element(Xmlfile,ASSESSMENT, "I8000C", (I8000C));
            }
            if (I8000D != null)
            {

                this.WriteXml_Element(Xmlfile,ASSESSMENT, "I8000D", (I8000D));
            }
            if (I8000E != null)
            {

                this.WriteXml_Element(Xmlfile,ASSESSMENT, "I8000E", (I8000E));
            }
            if (I8000F != null)
            {

                this.WriteXml_Element(Xmlfile,ASSESSMENT, "I8000F", (I8000F));
            }
            // J0100A to J0100C open section J.
            if (J0100A != null)
            {

                this.WriteXml_Element(Xmlfile,ASSESSMENT, "J0100A", (J0100A));
            }
            if (J0100B != null)
            {

                this.WriteXml_Element(Xmlfile,ASSESSMENT, "J0100B", (J0100B));
            }
            if (J0100C != null)
            {

                this.WriteXml_Element(Xmlfile,ASSESSMENT, "J0100C", (J0100C));
            }
            // J0200, J0300 and J0400 are single items in number order.
            if (J0200 != null)
            {

                this.WriteXml_Element(Xmlfile,ASSESSMENT, "J0200", (J0200));
            }
            if (J0300 != null)
            {

                this.WriteXml_Element(Xmlfile,ASSESSMENT, "J0300", (J0300));
            }
            if (J0400 != null)
            {

                this.WriteXml_Element(Xmlfile,ASSESSMENT, "J0400", (J0400));
            }
            // J0500A and J0500B are a pair with separate guards.
            if (J0500A != null)
            {

                this.WriteXml_Element(Xmlfile,ASSESSMENT, "J0500A", (J0500A));
            }
            if (J0500B != null)
            {

                this.WriteXml_Element(Xmlfile,ASSESSMENT, "J0500B", (J0500B));
            }
            // J0600A and J0600B are read here. J0700 is read much later, after Q0600, so J0800A is
            // the next J item handed over in this part.
            if (J0600A != null)
            {

                this.WriteXml_Element(Xmlfile,ASSESSMENT, "J0600A", (J0600A));
            }
            if (J0600B != null)
            {

                this.WriteXml_Element(Xmlfile,ASSESSMENT, "J0600B", (J0600B));
            }
            // J0800A to J0800D are read in letter order, then J0800Z. J0850 is read later, after
            // I2500.
            if (J0800A != null)
            {

                this.WriteXml_Element(Xmlfile,ASSESSMENT, "J0800A", (J0800A));
            }
            if (J0800B != null)
            {

                this.WriteXml_Element(Xmlfile,ASSESSMENT, "J0800B", (J0800B));
            }
            if (J0800C != null)
            {

                this.WriteXml_Element(Xmlfile,ASSESSMENT, "J0800C", (J0800C));
            }
            if (J0800D != null)
            {

                this.WriteXml_Element(Xmlfile,ASSESSMENT, "J0800D", (J0800D));
            }
            // J0800Z is checked on its own and does not depend on any of the J0800 lettered parts.
            if (J0800Z != null)
            {

                this.WriteXml_Element(Xmlfile,ASSESSMENT, "J0800Z", (J0800Z));
            }
            // J1100A to J1100C are read before J1100Z, each under its own guard.
            if (J1100A != null)
            {

                this.WriteXml_Element(Xmlfile,ASSESSMENT, "J1100A", (J1100A));
            }
            if (J1100B != null)
            {

                this.WriteXml_Element(Xmlfile,ASSESSMENT, "J1100B", (J1100B));
            }
            if (J1100C != null)
            {

                this.WriteXml_Element(Xmlfile,ASSESSMENT, "J1100C", (J1100C));
            }
            if (J1100Z != null)
            {

                this.WriteXml_Element(Xmlfile,ASSESSMENT, "J1100Z", (J1100Z));
            }
            // J1300 and J1400 are single items between two lettered groups.
            if (J1300 != null)
            {

                this.WriteXml_Element(Xmlfile,ASSESSMENT, "J1300", (J1300));
            }
            if (J1400 != null)
            {

                this.WriteXml_Element(Xmlfile,ASSESSMENT, "J1400", (J1400));
            }
            // J1550A to J1550D are read, then J1550Z. A set Z does not stop the lettered parts
            // from being passed on.
            if (J1550A != null)
            {

                this.WriteXml_Element(Xmlfile,ASSESSMENT, "J1550A", (J1550A));
            }
            if (J1550B != null)
            {

                this.WriteXml_Element(Xmlfile,ASSESSMENT, "J1550B", (J1550B));
            }
            if (J1550C != null)
            {

                this.WriteXml_Element(Xmlfile,ASSESSMENT, "J1550C", (J1550C));
            }
            if (J1550D != null)
            {

                this.WriteXml_Element(Xmlfile,ASSESSMENT, "J1550D", (J1550D));
            }
            if (J1550Z != null)
            {

                this.WriteXml_Element(Xmlfile,ASSESSMENT, "J1550Z", (J1550Z));
            }
            // J1700A to J1700C follow in letter order.
            if (J1700A != null)
            {

                this.WriteXml_Element(Xmlfile,ASSESSMENT, "J1700A", (J1700A));
            }
            if (J1700B != null)
            {

                this.WriteXml_Element(Xmlfile,ASSESSMENT, "J1700B", (J1700B));
            }
            if (J1700C != null)
            {

                this.WriteXml_Element(Xmlfile,ASSESSMENT, "J1700C", (J1700C));
            }
            // J1800 is a single item before the J1900 parts.
            if (J1800 != null)
            {

                this.WriteXml_Element(Xmlfile,ASSESSMENT, "J1800", (J1800));
            }
            // J1900A to J1900C close section J.
            if (J1900A != null)
            {

                this.WriteXml_Element(Xmlfile,ASSESSMENT, "J1900A", (J1900A));
            }
            if (J1900B != null)
            {

                this.WriteXml_Element(Xmlfile,ASSESSMENT, "J1900B", (J1900B));
            }
            if (J1900C != null)
            {

                this.WriteXml_Element(Xmlfile,ASSESSMENT, "J1900C", (J1900C));
            }
            // K0100A to K0100D are read, then K0100Z.
            if (K0100A != null)
            {

                this.WriteXml_Element(Xmlfile,ASSESSMENT, "K0100A", (K0100A));
            }
            if (K0100B != null)
            {

                this.WriteXml_Element(Xmlfile,ASSESSMENT, "K0100B", (K0100B));
            }
            if (K0100C != null)
            {

                this.WriteXml_Element(Xmlfile,ASSESSMENT, "K0100C", (K0100C));
            }
            if (K0100D != null)
            {

                this.WriteXml_Element(Xmlfile,ASSESSMENT, "K0100D", (K0100D));
            }
            if (K0100Z != null)
            {

                this.WriteXml_Element(Xmlfile,ASSESSMENT, "K0100Z", (K0100Z));
            }
            // K0200A and K0200B are a pair with separate guards.
            if (K0200A != null)
            {

                this.WriteXml_Element(Xmlfile,ASSESSMENT, "K0200A", (K0200A));
            }
            if (K0200B != null)
            {

                this.WriteXml_Element(Xmlfile,ASSESSMENT, "K0200B", (K0200B));
            }
            // K0300 is a single item between the K0200 and K0500 groups.
            if (K0300 != null)
            {

                this.WriteXml_Element(Xmlfile,ASSESSMENT, "K0300", (K0300));
            }
            // K0500A to K0500D are read, then K0500Z, all independently.
            if (K0500A != null)
            {

                this.WriteXml_Element(Xmlfile,ASSESSMENT, "K0500A", (K0500A));
            }
            if (K0500B != null)
            {

                this.WriteXml_Element(Xmlfile,ASSESSMENT, "K0500B", (K0500B));
            }
            if (K0500C != null)
            {

                this.WriteXml_Element(Xmlfile,ASSESSMENT, "K0500C", (K0500C));
            }
            if (K0500D != null)
            {

                this.WriteXml_Element(Xmlfile,ASSESSMENT, "K0500D", (K0500D));
            }
            if (K0500Z != null)
            {

                this.WriteXml_Element(Xmlfile,ASSESSMENT, "K0500Z", (K0500Z));
            }
            // K0700A and K0700B close section K.
            if (K0700A != null)
            {

                this.WriteXml_Element(Xmlfile,ASSESSMENT, "K0700A", (K0700A));
            }
            if (K0700B != null)
            {

                this.WriteXml_Element(Xmlfile,ASSESSMENT, "K0700B", (K0700B));
            }
            // L0200A to L0200F are read here, with L0200Z after them. L0200G is read much later,
            // after G0120B. With L0200F, L0200G and L0200Z all set, the helper gets F then Z here
            // and G only later.
            if (L0200A != null)
            {

                this.WriteXml_Element(Xmlfile,ASSESSMENT, "L0200A", (L0200A));
            }
            if (L0200B != null)
            {

                this.WriteXml_Element(Xmlfile,ASSESSMENT, "L0200B", (L0200B));
            }
            if (L0200C != null)
            {

                this.WriteXml_Element(Xmlfile,ASSESSMENT, "L0200C", (L0200C));
            }
            if (L0200D != null)
            {

                this.WriteXml_Element(Xmlfile,ASSESSMENT, "L0200D", (L0200D));
            }
            if (L0200E != null)
            {

                this.WriteXml_Element(Xmlfile,ASSESSMENT, "L0200E", (L0200E));
            }
            if (L0200F != null)
            {

                this.WriteXml_Element(Xmlfile,ASSESSMENT, "L0200F", (L0200F));
            }
            // L0200Z is handed over before L0200G, because the call for L0200G sits further down
            // the listing.
            if (L0200Z != null)
            {

                this.WriteXml_Element(Xmlfile,ASSESSMENT, "L0200Z", (L0200Z));
            }
            // M0100A is read here. M0100B, M0100C and M0100Z are read later as a group, after
            // Z0500B.
            if (M0100A != null)
            {

                this.WriteXml_Element(Xmlfile,ASSESSMENT, "M0100A", (M0100A));
            }
            // M0150 follows M0100A directly in this listing.
            if (M0150 != null)
            {

                this.WriteXml_Element(Xmlfile,ASSESSMENT, "M0150", (M0150));
            }
            // M0300A is read before M0210, so with both set the helper receives M0300A first even
            // though its number is higher.
            if (M0300A != null)
            {

                this.WriteXml_Element(Xmlfile,ASSESSMENT, "M0300A", (M0300A));
            }
            // M0210 sits between M0300A and M0300B1 in call order.
            if (M0210 != null)
            {

                this.WriteXml_Element(Xmlfile,ASSESSMENT, "M0210", (M0210));
            }
            // M0300B1 and M0300B2 are read, then M0300C1 and M0300C2, and only after those
            // M0300B3. With B1, B3 and C1 set, the calls come in the order B1, C1, B3.
            if (M0300B1 != null)
            {

                this.WriteXml_Element(Xmlfile,ASSESSMENT, "M0300B1", (M0300B1));
            }
            if (M0300B2 != null)
            {

                this.WriteXml_Element(Xmlfile,ASSESSMENT, "M0300B2", (M0300B2));
            }
            if (M0300C1 != null)
            {

                this.WriteXml_Element(Xmlfile,ASSESSMENT, "M0300C1", (M0300C1));
            }
            if (M0300C2 != null)
            {

                this.WriteXml_Element(Xmlfile,ASSESSMENT, "M0300C2", (M0300C2));
            }
            // M0300B3 is handed over after the C pair rather than beside B1 and B2.
            if (M0300B3 != null)
            {

                this.WriteXml_Element(Xmlfile,ASSESSMENT, "M0300B3", (M0300B3));
            }
            // M0300D1 through M0300G2 are read as 1-then-2 pairs, letter by letter.
            if (M0300D1 != null)
            {

                this.WriteXml_Element(Xmlfile,ASSESSMENT, "M0300D1", (M0300D1));
            }
            if (M0300D2 != null)
            {

                this.WriteXml_Element(Xmlfile,ASSESSMENT, "M0300D2", (M0300D2));
            }
            if (M0300E1 != null)
            {

                this.WriteXml_Element(Xmlfile,ASSESSMENT, "M0300E1", (M0300E1));
            }
            if (M0300E2 != null)
            {

                this.WriteXml_Element(Xmlfile,ASSESSMENT, "M0300E2", (M0300E2));
            }
            if (M0300F1 != null)
            {

                this.WriteXml_Element(Xmlfile,ASSESSMENT, "M0300F1", (M0300F1));
            }
            if (M0300F2 != null)
            {

                this.WriteXml_Element(Xmlfile,ASSESSMENT, "M0300F2", (M0300F2));
            }
            if (M0300G1 != null)
            {

                this.WriteXml_Element(Xmlfile,ASSESSMENT, "M0300G1", (M0300G1));
            }
            if (M0300G2 != null)
            {

                this.WriteXml_Element(Xmlfile,ASSESSMENT, "M0300G2", (M0300G2));
            }
            // M0610A and M0610B are read here. M0610C is read later, after J0850.
            if (M0610A != null)
            {

                this.WriteXml_Element(Xmlfile,ASSESSMENT, "M0610A", (M0610A));
            }
            if (M0610B != null)
            {

                this.WriteXml_Element(Xmlfile,ASSESSMENT, "M0610B", (M0610B));
            }
            // M0700 is a single item between the M0610 and M0800 groups.
            if (M0700 != null)
            {

                this.WriteXml_Element(Xmlfile,ASSESSMENT, "M0700", (M0700));
            }
            // M0800A to M0800C are read in letter order.
            if (M0800A != null)
            {

                this.WriteXml_Element(Xmlfile,ASSESSMENT, "M0800A", (M0800A));
            }
            if (M0800B != null)
            {

                this.WriteXml_Element(Xmlfile,ASSESSMENT, "M0800B", (M0800B));
            }
            if (M0800C != null)
            {

                this.WriteXml_Element(Xmlfile,ASSESSMENT, "M0800C", (M0800C));
            }
            // M0900A to M0900D follow, each under its own guard.
            if (M0900A != null)
            {

                this.WriteXml_Element(Xmlfile,ASSESSMENT, "M0900A", (M0900A));
            }
            if (M0900B != null)
            {

                this.WriteXml_Element(Xmlfile,ASSESSMENT, "M0900B", (M0900B));
            }
            if (M0900C != null)
            {

                this.WriteXml_Element(Xmlfile,ASSESSMENT, "M0900C", (M0900C));
            }
            if (M0900D != null)
            {

                this.WriteXml_Element(Xmlfile,ASSESSMENT, "M0900D", (M0900D));
            }
            // M1040A, B, C, E and F are read here, then M1040Z. M1040D is read much later, after
            // Z0200B. With M1040C, M1040D and M1040E set, the helper gets C then E here and D
            // later.
            if (M1040A != null)
            {

                this.WriteXml_Element(Xmlfile,ASSESSMENT, "M1040A", (M1040A));
            }
            if (M1040B != null)
            {

                this.WriteXml_Element(Xmlfile,ASSESSMENT, "M1040B", (M1040B));
            }
            if (M1040C != null)
            {

                this.WriteXml_Element(Xmlfile,ASSESSMENT, "M1040C", (M1040C));
            }
            if (M1040E != null)
            {

                this.WriteXml_Element(Xmlfile,ASSESSMENT, "M1040E", (M1040E));
            }
            if (M1040F != null)
            {

                this.WriteXml_Element(Xmlfile,ASSESSMENT, "M1040F", (M1040F));
            }
            // M1040Z is handed over before M1040D in this listing.
            if (M1040Z != null)
            {

                this.WriteXml_Element(Xmlfile,ASSESSMENT, "M1040Z", (M1040Z));
            }
            // M1030 is read after the M1040 group, although its number is lower.
            if (M1030 != null)
            {

                this.WriteXml_Element(Xmlfile,ASSESSMENT, "M1030", (M1030));
            }
            // M1200A to M1200I are nine independent parts read in letter order.
            if (M1200A != null)
            {

                this.WriteXml_Element(Xmlfile,ASSESSMENT, "M1200A", (M1200A));
            }
            if (M1200B != null)
            {

                this.WriteXml_Element(Xmlfile,ASSESSMENT, "M1200B", (M1200B));
            }
            if (M1200C != null)
            {

                this.WriteXml_Element(Xmlfile,ASSESSMENT, "M1200C", (M1200C));
            }
            if (M1200D != null)
            {

                this.WriteXml_Element(Xmlfile,ASSESSMENT, "M1200D", (M1200D));
            }
            if (M1200E != null)
            {

                this.WriteXml_Element(Xmlfile,ASSESSMENT, "M1200E", (M1200E));
            }
            if (M1200F != null)
            {

                this.WriteXml_Element(Xmlfile,ASSESSMENT, "M1200F", (M1200F));
            }
            if (M1200G != null)
            {

                this.WriteXml_Element(Xmlfile,ASSESSMENT, "M1200G", (M1200G));
            }
            if (M1200H != null)
            {

                this.WriteXml_Element(Xmlfile,ASSESSMENT, "M1200H", (M1200H));
            }
            if (M1200I != null)
            {

                this.WriteXml_Element(Xmlfile,ASSESSMENT, "M1200I", (M1200I));
            }
            // M1200Z follows M1200I and closes section M in this part of the listing.
            if (M1200Z != null)
            {

                this.WriteXml_Element(Xmlfile,ASSESSMENT, "M1200Z", (M1200Z));
            }
            // N0300 is read here, and N0350A and N0350B are read later, after M0610C.
            if (N0300 != null)
            {

                this.WriteXml_Element(Xmlfile,ASSESSMENT, "N0300", (N0300));
            }
            // N0400A to N0400E are read, then N0400Z. N0400F and N0400G are read later, after
            // I1650. With N0400E, N0400F and N0400Z set, the order is E, Z, F.
            if (N0400A != null)
            {

                this.WriteXml_Element(Xmlfile,ASSESSMENT, "N0400A", (N0400A));
            }
            if (N0400B != null)
            {

                this.WriteXml_Element(Xmlfile,ASSESSMENT, "N0400B", (N0400B));
            }
            if (N0400C != null)
            {

                this.WriteXml_Element(Xmlfile,ASSESSMENT, "N0400C", (N0400C));
            }
            if (N0400D != null)
            {

                this.WriteXml_Element(Xmlfile,ASSESSMENT, "N0400D", (N0400D));
            }
            if (N0400E != null)
            {

                this.WriteXml_Element(Xmlfile,ASSESSMENT, "N0400E", (N0400E));
            }
            if (N0400Z != null)
            {

                this.WriteXml_Element(Xmlfile,ASSESSMENT, "N0400Z", (N0400Z));
            }
            // O0100 items come in pairs, 1 then 2, from A to K, and each half has its own guard.
            if (O0100A1 != null)
            {

                this.WriteXml_Element(Xmlfile,ASSESSMENT, "O0100A1", (O0100A1));
            }
            if (O0100A2 != null)
            {

                this.WriteXml_Element(Xmlfile,ASSESSMENT, "O0100A2", (O0100A2));
            }
            if (O0100B1 != null)
            {

                this.WriteXml_Element(Xmlfile,ASSESSMENT, "O0100B1", (O0100B1));
            }
            if (O0100B2 != null)
            {

                this.WriteXml_Element(Xmlfile,ASSESSMENT, "O0100B2", (O0100B2));
            }
            if (O0100C1 != null)
            {

                this.WriteXml_Element(Xmlfile,ASSESSMENT, "O0100C1", (O0100C1));
            }
            if (O0100C2 != null)
            {

                this.WriteXml_Element(Xmlfile,ASSESSMENT, "O0100C2", (O0100C2));
            }
            if (O0100D1 != null)
            {

                this.WriteXml_Element(Xmlfile,ASSESSMENT, "O0100D1", (O0100D1));
            }
            if (O0100D2 != null)
            {

                this.WriteXml_Element(Xmlfile,ASSESSMENT, "O0100D2", (O0100D2));
            }
            if (O0100E1 != null)
            {

                this.WriteXml_Element(Xmlfile,ASSESSMENT, "O0100E1", (O0100E1));
            }
            if (O0100E2 != null)
            {

                this.WriteXml_Element(Xmlfile,ASSESSMENT, "O0100E2", (O0100E2));
            }
            // O0100F1 through O0100K2 continue the pair pattern with no break.
            if (O0100F1 != null)
            {

                this.WriteXml_Element(Xmlfile,ASSESSMENT, "O0100F1", (O0100F1));
            }
            if (O0100F2 != null)
            {

                this.WriteXml_Element(Xmlfile,ASSESSMENT, "O0100F2", (O0100F2));
            }
            if (O0100G1 != null)
            {

                this.WriteXml_Element(Xmlfile,ASSESSMENT, "O0100G1", (O0100G1));
            }
            if (O0100G2 != null)
            {

                this.WriteXml_Element(Xmlfile,ASSESSMENT, "O0100G2", (O0100G2));
            }
            if (O0100H1 != null)
            {

                this.WriteXml_Element(Xmlfile,ASSESSMENT, "O0100H1", (O0100H1));
            }
            if (O0100H2 != null)
            {

                this.WriteXml_Element(Xmlfile,ASSESSMENT, "O0100H2", (O0100H2));
            }
            if (O0100I1 != null)
            {

                this.WriteXml_Element(Xmlfile,ASSESSMENT, "O0100I1", (O0100I1));
            }
            if (O0100I2 != null)
            {

                this.WriteXml_Element(Xmlfile,ASSESSMENT, "O0100I2", (O0100I2));
            }
            if (O0100J1 != null)
            {

                this.WriteXml_Element(Xmlfile,ASSESSMENT, "O0100J1", (O0100J1));
            }
            if (O0100J2 != null)
            {

                this.WriteXml_Element(Xmlfile,ASSESSMENT, "O0100J2", (O0100J2));
            }
            if (O0100K1 != null)
            {

                this.WriteXml_Element(Xmlfile,ASSESSMENT, "O0100K1", (O0100K1));
            }
            if (O0100K2 != null)
            {

                this.WriteXml_Element(Xmlfile,ASSESSMENT, "O0100K2", (O0100K2));
            }
            // For letter L only O0100L2 is read, and it follows O0100K2 directly.
            if (O0100L2 != null)
            {

                this.WriteXml_Element(Xmlfile,ASSESSMENT, "O0100L2", (O0100L2));
            }
            // O0100M1 and O0100M2 are the last pair here. O0100Z1 and O0100Z2 are read much later,
            // after N0350B.
            if (O0100M1 != null)
            {

                this.WriteXml_Element(Xmlfile,ASSESSMENT, "O0100M1", (O0100M1));
            }
            if (O0100M2 != null)
            {

                this.WriteXml_Element(Xmlfile,ASSESSMENT, "O0100M2", (O0100M2));
            }
            // O0250A is read, then O0250C. O0250B is read much later, after N0400G, so with all
            // three set the order is A, C, B.
            if (O0250A != null)
            {

                this.WriteXml_Element(Xmlfile,ASSESSMENT, "O0250A", (O0250A));
            }
            if (O0250C != null)
            {

                this.WriteXml_Element(Xmlfile,ASSESSMENT, "O0250C", (O0250C));
            }
            // O0300A and O0300B are a pair with separate guards.
            if (O0300A != null)
            {

                this.WriteXml_Element(Xmlfile,ASSESSMENT, "O0300A", (O0300A));
            }
            if (O0300B != null)
            {

                this.WriteXml_Element(Xmlfile,ASSESSMENT, "O0300B", (O0300B));
            }
            // Within O0400A the order is 4, 1, 5, 6, and O0400A2 and O0400A3 are read much later,
            // after I6300. With A1 and A4 set, the helper gets A4 first.
            if (O0400A4 != null)
            {

                this.WriteXml_Element(Xmlfile,ASSESSMENT, "O0400A4", (O0400A4));
            }
            if (O0400A1 != null)
            {

                this.WriteXml_Element(Xmlfile,ASSESSMENT, "O0400A1", (O0400A1));
            }
            if (O0400A5 != null)
            {

                this.WriteXml_Element(Xmlfile,ASSESSMENT, "O0400A5", (O0400A5));
            }
            if (O0400A6 != null)
            {

                this.WriteXml_Element(Xmlfile,ASSESSMENT, "O0400A6", (O0400A6));
            }
            // O0400B follows the same 4, 1, 5, 6 order as O0400A. Its parts 2 and 3 are read later
            // with the other late O0400 parts.
            if (O0400B4 != null)
            {

                this.WriteXml_Element(Xmlfile,ASSESSMENT, "O0400B4", (O0400B4));
            }
            if (O0400B1 != null)
            {

                this.WriteXml_Element(Xmlfile,ASSESSMENT, "O0400B1", (O0400B1));
            }
            if (O0400B5 != null)
            {

                this.WriteXml_Element(Xmlfile,ASSESSMENT, "O0400B5", (O0400B5));
            }
            if (O0400B6 != null)
            {

                this.WriteXml_Element(Xmlfile,ASSESSMENT, "O0400B6", (O0400B6));
            }
            // O0400C repeats that order, and its parts 2 and 3 are also read later.
            if (O0400C4 != null)
            {

                this.WriteXml_Element(Xmlfile,ASSESSMENT, "O0400C4", (O0400C4));
            }
            if (O0400C1 != null)
            {

                this.WriteXml_Element(Xmlfile,ASSESSMENT, "O0400C1", (O0400C1));
            }
            if (O0400C5 != null)
            {

                this.WriteXml_Element(Xmlfile,ASSESSMENT, "O0400C5", (O0400C5));
            }
            if (O0400C6 != null)
            {

                this.WriteXml_Element(Xmlfile,ASSESSMENT, "O0400C6", (O0400C6));
            }
            // For D, E and F the listing reads part 2 before part 1, so O0400D2 is handed over
            // before O0400D1.
            if (O0400D2 != null)
            {

                this.WriteXml_Element(Xmlfile,ASSESSMENT, "O0400D2", (O0400D2));
            }
            if (O0400D1 != null)
            {

                this.WriteXml_Element(Xmlfile,ASSESSMENT, "O0400D1", (O0400D1));
            }
            // O0400E2 precedes O0400E1 in the same way.
            if (O0400E2 != null)
            {

                this.WriteXml_Element(Xmlfile,ASSESSMENT, "O0400E2", (O0400E2));
            }
            if (O0400E1 != null)
            {

                this.WriteXml_Element(Xmlfile,ASSESSMENT, "O0400E1", (O0400E1));
            }
            // O0400F2 precedes O0400F1, which ends the O0400 parts in this part of the listing.
            if (O0400F2 != null)
            {

                this.WriteXml_Element(Xmlfile,ASSESSMENT, "O0400F2", (O0400F2));
            }
            if (O0400F1 != null)
            {

                this.WriteXml_Element(Xmlfile,ASSESSMENT, "O0400F1", (O0400F1));
            }
            // O0500A to O0500J are ten independent parts in letter order.
            if (O0500A != null)
            {

                this.WriteXml_Element(Xmlfile,ASSESSMENT, "O0500A", (O0500A));
            }
            if (O0500B != null)
            {

                this.WriteXml_Element(Xmlfile,ASSESSMENT, "O0500B", (O0500B));
            }
            if (O0500C != null)
            {

                this.WriteXml_Element(Xmlfile,ASSESSMENT, "O0500C", (O0500C));
            }
            if (O0500D != null)
            {

                this.WriteXml_Element(Xmlfile,ASSESSMENT, "O0500D", (O0500D));
            }
            if (O0500E != null)
            {

                this.WriteXml_Element(Xmlfile,ASSESSMENT, "O0500E", (O0500E));
            }
            if (O0500F != null)
            {

                this.WriteXml_Element(Xmlfile,ASSESSMENT, "O0500F", (O0500F));
            }
            if (O0500G != null)
            {

                this.WriteXml_Element(Xmlfile,ASSESSMENT, "O0500G", (O0500G));
            }
            if (O0500H != null)
            {

                this.WriteXml_Element(Xmlfile,ASSESSMENT, "O0500H", (O0500H));
            }
            if (O0500I != null)
            {

                this.WriteXml_Element(Xmlfile,ASSESSMENT, "O0500I", (O0500I));
            }
            if (O0500J != null)
            {

                this.WriteXml_Element(Xmlfile,ASSESSMENT, "O0500J", (O0500J));
            }
            // O0600 and O0700 are single items that close this run of section O.
            if (O0600 != null)
            {

                this.WriteXml_Element(Xmlfile,ASSESSMENT, "O0600", (O0600));
            }
            if (O0700 != null)
            {

                this.WriteXml_Element(Xmlfile,ASSESSMENT, "O0700", (O0700));
            }
            // P0100A to P0100H are eight independent parts, and they make up all of section P
            // here.
            if (P0100A != null)
            {

                this.WriteXml_Element(Xmlfile,ASSESSMENT, "P0100A", (P0100A));
            }
            if (P0100B != null)
            {

                this.WriteXml_Element(Xmlfile,ASSESSMENT, "P0100B", (P0100B));
            }
            if (P0100C != null)
            {

                this.WriteXml_Element(Xmlfile,ASSESSMENT, "P0100C", (P0100C));
            }
            if (P0100D != null)
            {

                this.WriteXml_Element(Xmlfile,ASSESSMENT, "P0100D", (P0100D));
            }
            if (P0100E != null)
            {

                this.WriteXml_Element(Xmlfile,ASSESSMENT, "P0100E", (P0100E));
            }
            if (P0100F != null)
            {

                this.WriteXml_Element(Xmlfile,ASSESSMENT, "P0100F", (P0100F));
            }
            if (P0100G != null)
            {

                this.WriteXml_Element(Xmlfile,ASSESSMENT, "P0100G", (P0100G));
            }
            if (P0100H != null)
            {

                this.WriteXml_Element(Xmlfile,ASSESSMENT, "P0100H", (P0100H));
            }
            // Q0100A to Q0100C open section Q.
            if (Q0100A != null)
            {

                this.WriteXml_Element(Xmlfile,ASSESSMENT, "Q0100A", (Q0100A));
            }
            if (Q0100B != null)
            {

                this.WriteXml_Element(Xmlfile,ASSESSMENT, "Q0100B", (Q0100B));
            }
            if (Q0100C != null)
            {

                this.WriteXml_Element(Xmlfile,ASSESSMENT, "Q0100C", (Q0100C));
            }
            // Q0300A and Q0300B are read here. Q0400A to Q0600 are read much later, after
            // V0200A12A.
            if (Q0300A != null)
            {

                this.WriteXml_Element(Xmlfile,ASSESSMENT, "Q0300A", (Q0300A));
            }
            if (Q0300B != null)
            {

                this.WriteXml_Element(Xmlfile,ASSESSMENT, "Q0300B", (Q0300B));
            }
            // Z0100A, Z0200A and Z0500B are read here. Z0100B, Z0200B and Z0100C follow at
            // separate points further down, so the Z items do not arrive together.
            if (Z0100A != null)
            {

                this.WriteXml_Element(Xmlfile,ASSESSMENT, "Z0100A", (Z0100A));
            }
            if (Z0200A != null)
            {

                this.WriteXml_Element(Xmlfile,ASSESSMENT, "Z0200A", (Z0200A));
            }
            // Z0500B is the last Z item in this run. M0100B is read next.
            if (Z0500B != null)
            {

                this.WriteXml_Element(Xmlfile,ASSESSMENT, "Z0500B", (Z0500B));
            }
            // M0100B, M0100C and M0100Z are read here, well after M0100A. With M0100A and M0100B
            // both set, the helper gets M0100A before M0150 and M0100B after Z0500B.
            if (M0100B != null)
            {

                this.WriteXml_Element(Xmlfile,ASSESSMENT, "M0100B", (M0100B));
            }
            if (M0100C != null)
            {

                this.WriteXml_Element(Xmlfile,ASSESSMENT, "M0100C", (M0100C));
            }
            if (M0100Z != null)
            {

                this.WriteXml_Element(Xmlfile,ASSESSMENT, "M0100Z", (M0100Z));
            }
            // A0310E is read here, after M0100Z, not beside A0310D.
            if (A0310E != null)
            {

                this.WriteXml_Element(Xmlfile,ASSESSMENT, "A0310E", (A0310E));
            }
            // Z0100B and Z0200B follow A0310E. Z0100C is read later, after X0600F.
            if (Z0100B != null)
            {

                this.WriteXml_Element(Xmlfile,ASSESSMENT, "Z0100B", (Z0100B));
            }
            if (Z0200B != null)
            {

                this.WriteXml_Element(Xmlfile,ASSESSMENT, "Z0200B", (Z0200B));
            }
            // M1040D is read here, after the other M1040 parts and M1040Z.
            if (M1040D != null)
            {

                this.WriteXml_Element(Xmlfile,ASSESSMENT, "M1040D", (M1040D));
            }
            // I0800 is read here, after M1040D and long after I0700 and I0900.
            if (I0800 != null)
            {

                this.WriteXml_Element(Xmlfile,ASSESSMENT, "I0800", (I0800));
            }
            // I8000G to I8000J continue I8000A to I8000F, but at this later point in the listing.
            if (I8000G != null)
            {

                this.WriteXml_Element(Xmlfile,ASSESSMENT, "I8000G", (I8000G));
            }
            if (I8000H != null)
            {

                this.WriteXml_Element(Xmlfile,ASSESSMENT, "I8000H", (I8000H));
            }
            if (I8000I != null)
            {

                this.WriteXml_Element(Xmlfile,ASSESSMENT, "I8000I", (I8000I));
            }
            if (I8000J != null)
            {

                this.WriteXml_Element(Xmlfile,ASSESSMENT, "I8000J", (I8000J));
            }
            // A1550A to A1550E are read here, with A1550Z after them.
            if (A1550A != null)
            {

                this.WriteXml_Element(Xmlfile,ASSESSMENT, "A1550A", (A1550A));
            }
            if (A1550B != null)
            {

                this.WriteXml_Element(Xmlfile,ASSESSMENT, "A1550B", (A1550B));
            }
            if (A1550C != null)
            {

                this.WriteXml_Element(Xmlfile,ASSESSMENT, "A1550C", (A1550C));
            }
            if (A1550D != null)
            {

                this.WriteXml_Element(Xmlfile,ASSESSMENT, "A1550D", (A1550D));
            }
            if (A1550E != null)
            {

                this.WriteXml_Element(Xmlfile,ASSESSMENT, "A1550E", (A1550E));
            }
            // A1550Z comes after A1550E and has no link to the lettered parts.
            if (A1550Z != null)
            {

                this.WriteXml_Element(Xmlfile,ASSESSMENT, "A1550Z", (A1550Z));
            }
            // SFTWR_VNDR_NAME is read here, separated from the other vendor fields at the top of
            // the listing.
            if (SFTWR_VNDR_NAME != null)
            {

                this.WriteXml_Element(Xmlfile,ASSESSMENT, "SFTWR_VNDR_NAME", (SFTWR_VNDR_NAME));
            }
            // A0310F is read here, after the vendor name and apart from A0310A to A0310E.
            if (A0310F != null)
            {

                this.WriteXml_Element(Xmlfile,ASSESSMENT, "A0310F", (A0310F));
            }
            // V0100A to V0100F are six independent parts that open section V.
            if (V0100A != null)
            {

                this.WriteXml_Element(Xmlfile,ASSESSMENT, "V0100A", (V0100A));
            }
            if (V0100B != null)
            {

                this.WriteXml_Element(Xmlfile,ASSESSMENT, "V0100B", (V0100B));
            }
            if (V0100C != null)
            {

                this.WriteXml_Element(Xmlfile,ASSESSMENT, "V0100C", (V0100C));
            }
            if (V0100D != null)
            {

                this.WriteXml_Element(Xmlfile,ASSESSMENT, "V0100D", (V0100D));
            }
            if (V0100E != null)
            {

                this.WriteXml_Element(Xmlfile,ASSESSMENT, "V0100E", (V0100E));
            }
            if (V0100F != null)
            {

                this.WriteXml_Element(Xmlfile,ASSESSMENT, "V0100F", (V0100F));
            }
            // V0200A items run from 01 to 20, each as an A part then a B part. A null A part drops
            // only its own call, and the matching B part still follows.
            if (V0200A01A != null)
            {

                this.WriteXml_Element(Xmlfile,ASSESSMENT, "V0200A01A", (V0200A01A));
            }
            if (V0200A01B != null)
            {

                this.WriteXml_Element(Xmlfile,ASSESSMENT, "V0200A01B", (V0200A01B));
            }
            if (V0200A02A != null)
            {

                this.WriteXml_Element(Xmlfile,ASSESSMENT, "V0200A02A", (V0200A02A));
            }
            if (V0200A02B != null)
            {

                this.WriteXml_Element(Xmlfile,ASSESSMENT, "V0200A02B", (V0200A02B));
            }
            if (V0200A03A != null)
            {

                this.WriteXml_Element(Xmlfile,ASSESSMENT, "V0200A03A", (V0200A03A));
            }
            if (V0200A03B != null)
            {

                this.WriteXml_Element(Xmlfile,ASSESSMENT, "V0200A03B", (V0200A03B));
            }
            if (V0200A04A != null)
            {

                this.WriteXml_Element(Xmlfile,ASSESSMENT, "V0200A04A", (V0200A04A));
            }
            if (V0200A04B != null)
            {

                this.WriteXml_Element(Xmlfile,ASSESSMENT, "V0200A04B", (V0200A04B));
            }
            if (V0200A05A != null)
            {

                this.WriteXml_Element(Xmlfile,ASSESSMENT, "V0200A05A", (V0200A05A));
            }
            if (V0200A05B != null)
            {

                this.WriteXml_Element(Xmlfile,ASSESSMENT, "V0200A05B", (V0200A05B));
            }
            // The V0200A pair pattern continues through 06 to 11, with A before B for each number.
            if (V0200A06A != null)
            {

                this.WriteXml_Element(Xmlfile,ASSESSMENT, "V0200A06A", (V0200A06A));
            }
            if (V0200A06B != null)
            {

                this.WriteXml_Element(Xmlfile,ASSESSMENT, "V0200A06B", (V0200A06B));
            }
            if (V0200A07A != null)
            {

                this.WriteXml_Element(Xmlfile,ASSESSMENT, "V0200A07A", (V0200A07A));
            }
            if (V0200A07B != null)
            {

                this.WriteXml_Element(Xmlfile,ASSESSMENT, "V0200A07B", (V0200A07B));
            }
            if (V0200A08A != null)
            {

                this.WriteXml_Element(Xmlfile,ASSESSMENT, "V0200A08A", (V0200A08A));
            }
            if (V0200A08B != null)
            {

                this.WriteXml_Element(Xmlfile,ASSESSMENT, "V0200A08B", (V0200A08B));
            }
            if (V0200A09A != null)
            {

                this.WriteXml_Element(Xmlfile,ASSESSMENT, "V0200A09A", (V0200A09A));
            }
            if (V0200A09B != null)
            {

                this.WriteXml_Element(Xmlfile,ASSESSMENT, "V0200A09B", (V0200A09B));
            }
            if (V0200A10A != null)
            {

                this.WriteXml_Element(Xmlfile,ASSESSMENT, "V0200A10A", (V0200A10A));
            }
            if (V0200A10B != null)
            {

                this.WriteXml_Element(Xmlfile,ASSESSMENT, "V0200A10B", (V0200A10B));
            }
            if (V0200A11A != null)
            {

                this.WriteXml_Element(Xmlfile,ASSESSMENT, "V0200A11A", (V0200A11A));
            }
            if (V0200A11B != null)
            {

                this.WriteXml_Element(Xmlfile,ASSESSMENT, "V0200A11B", (V0200A11B));
            }
            // For number 12 only V0200A12B is read here. V0200A12A is read much later, after
            // O0250B, so with both set B reaches the helper first.
            if (V0200A12B != null)
            {

                this.WriteXml_Element(Xmlfile,ASSESSMENT, "V0200A12B", (V0200A12B));
            }
            // From 13 onward the A-then-B pairing resumes, up to V0200A20B.
            if (V0200A13A != null)
            {

                this.WriteXml_Element(Xmlfile,ASSESSMENT, "V0200A13A", (V0200A13A));
            }
            if (V0200A13B != null)
            {

                this.WriteXml_Element(Xmlfile,ASSESSMENT, "V0200A13B", (V0200A13B));
            }
            if (V0200A14A != null)
            {

                this.WriteXml_Element(Xmlfile,ASSESSMENT, "V0200A14A", (V0200A14A));
            }
            if (V0200A14B != null)
            {

                this.WriteXml_Element(Xmlfile,ASSESSMENT, "V0200A14B", (V0200A14B));
            }
            if (V0200A15A != null)
            {

                this.WriteXml_Element(Xmlfile,ASSESSMENT, "V0200A15A", (V0200A15A));
            }
            if (V0200A15B != null)
            {

                this.WriteXml_Element(Xmlfile,ASSESSMENT, "V0200A15B", (V0200A15B));
            }
            if (V0200A16A != null)
            {

                this.WriteXml_Element(Xmlfile,ASSESSMENT, "V0200A16A", (V0200A16A));
            }
            if (V0200A16B != null)
            {

                this.WriteXml_Element(Xmlfile,ASSESSMENT, "V0200A16B", (V0200A16B));
            }
            if (V0200A17A != null)
            {

                this.WriteXml_Element(Xmlfile,ASSESSMENT, "V0200A17A", (V0200A17A));
            }
            if (V0200A17B != null)
            {

                this.WriteXml_Element(Xmlfile,ASSESSMENT, "V0200A17B", (V0200A17B));
            }
            // V0200A18A to V0200A20B finish the numbered pairs.
            if (V0200A18A != null)
            {

                this.WriteXml_Element(Xmlfile,ASSESSMENT, "V0200A18A", (V0200A18A));
            }
            if (V0200A18B != null)
            {

                this.WriteXml_Element(Xmlfile,ASSESSMENT, "V0200A18B", (V0200A18B));
            }
            if (V0200A19A != null)
            {

                this.WriteXml_Element(Xmlfile,ASSESSMENT, "V0200A19A", (V0200A19A));
            }
            if (V0200A19B != null)
            {

                this.WriteXml_Element(Xmlfile,ASSESSMENT, "V0200A19B", (V0200A19B));
            }
            if (V0200A20A != null)
            {

                this.WriteXml_Element(Xmlfile,ASSESSMENT, "V0200A20A", (V0200A20A));
            }
            if (V0200A20B != null)
            {

                this.WriteXml_Element(Xmlfile,ASSESSMENT, "V0200A20B", (V0200A20B));
            }
            // V0200B2 and V0200C2 are the only V0200B and V0200C parts read, and they close
            // section V.
            if (V0200B2 != null)
            {

                this.WriteXml_Element(Xmlfile,ASSESSMENT, "V0200B2", (V0200B2));
            }
            if (V0200C2 != null)
            {

                this.WriteXml_Element(Xmlfile,ASSESSMENT, "V0200C2", (V0200C2));
            }
            // X0100 is read here, and X0150 is read much later, after
            // FACILITY_PROVIDER_INTERNAL_ID.
            if (X0100 != null)
            {

                this.WriteXml_Element(Xmlfile,ASSESSMENT, "X0100", (X0100));
            }
            // X0200A is read, then X0200C, each under its own guard.
            if (X0200A != null)
            {

                this.WriteXml_Element(Xmlfile,ASSESSMENT, "X0200A", (X0200A));
            }
            if (X0200C != null)
            {

                this.WriteXml_Element(Xmlfile,ASSESSMENT, "X0200C", (X0200C));
            }
            // X0300, X0400 and X0500 are single items in number order.
            if (X0300 != null)
            {

                this.WriteXml_Element(Xmlfile,ASSESSMENT, "X0300", (X0300));
            }
            if (X0400 != null)
            {

                this.WriteXml_Element(Xmlfile,ASSESSMENT, "X0400", (X0400));
            }
            if (X0500 != null)
            {

                this.WriteXml_Element(Xmlfile,ASSESSMENT, "X0500", (X0500));
            }
            // X0600A and X0600B are read, then X0600D before X0600C. X0600F is read later, after
            // O0400C3. With C and D both set, D is handed over first.
            if (X0600A != null)
            {

                this.WriteXml_Element(Xmlfile,ASSESSMENT, "X0600A", (X0600A));
            }
            if (X0600B != null)
            {

                this.WriteXml_Element(Xmlfile,ASSESSMENT, "X0600B", (X0600B));
            }
            // X0600D precedes X0600C in this listing.
            if (X0600D != null)
            {

                this.WriteXml_Element(Xmlfile,ASSESSMENT, "X0600D", (X0600D));
            }
            if (X0600C != null)
            {

                this.WriteXml_Element(Xmlfile,ASSESSMENT, "X0600C", (X0600C));
            }
            // X0700A to X0700C are read in letter order.
            if (X0700A != null)
            {

                this.WriteXml_Element(Xmlfile,ASSESSMENT, "X0700A", (X0700A));
            }
            if (X0700B != null)
            {

                this.WriteXml_Element(Xmlfile,ASSESSMENT, "X0700B", (X0700B));
            }
            if (X0700C != null)
            {

                this.WriteXml_Element(Xmlfile,ASSESSMENT, "X0700C", (X0700C));
            }
            // X0800 is a single item between the X0700 and X0900 groups.
            if (X0800 != null)
            {

                this.WriteXml_Element(Xmlfile,ASSESSMENT, "X0800", (X0800));
            }
            // X0900A to X0900D are read, then X0900Z.
            if (X0900A != null)
            {

                this.WriteXml_Element(Xmlfile,ASSESSMENT, "X0900A", (X0900A));
            }
            if (X0900B != null)
            {

                this.WriteXml_Element(Xmlfile,ASSESSMENT, "X0900B", (X0900B));
            }
            if (X0900C != null)
            {

                this.WriteXml_Element(Xmlfile,ASSESSMENT, "X0900C", (X0900C));
            }
            if (X0900D != null)
            {

                this.WriteXml_Element(Xmlfile,ASSESSMENT, "X0900D", (X0900D));
            }
            if (X0900Z != null)
            {

                this.WriteXml_Element(Xmlfile,ASSESSMENT, "X0900Z", (X0900Z));
            }
            // X1050A and X1050Z are the two X1050 parts read here.
            if (X1050A != null)
            {

                this.WriteXml_Element(Xmlfile,ASSESSMENT, "X1050A", (X1050A));
            }
            if (X1050Z != null)
            {

                this.WriteXml_Element(Xmlfile,ASSESSMENT, "X1050Z", (X1050Z));
            }
            // X1100A, X1100B and X1100E close section X in this part of the listing.
            if (X1100A != null)
            {

                this.WriteXml_Element(Xmlfile,ASSESSMENT, "X1100A", (X1100A));
            }
            if (X1100B != null)
            {

                this.WriteXml_Element(Xmlfile,ASSESSMENT, "X1100B", (X1100B));
            }
            if (X1100E != null)
            {

                this.WriteXml_Element(Xmlfile,ASSESSMENT, "X1100E", (X1100E));
            }
            // G0110 items come in pairs, 1 then 2, from A to J. They are read here, after the X
            // items and far from G0300.
            if (G0110A1 != null)
            {

                this.WriteXml_Element(Xmlfile,ASSESSMENT, "G0110A1", (G0110A1));
            }
            if (G0110A2 != null)
            {

                this.WriteXml_Element(Xmlfile,ASSESSMENT, "G0110A2", (G0110A2));
            }
            if (G0110B1 != null)
            {

                this.WriteXml_Element(Xmlfile,ASSESSMENT, "G0110B1", (G0110B1));
            }
            if (G0110B2 != null)
            {

                this.WriteXml_Element(Xmlfile,ASSESSMENT, "G0110B2", (G0110B2));
            }
            if (G0110C1 != null)
            {

                this.WriteXml_Element(Xmlfile,ASSESSMENT, "G0110C1", (G0110C1));
            }
            if (G0110C2 != null)
            {

                this.WriteXml_Element(Xmlfile,ASSESSMENT, "G0110C2", (G0110C2));
            }
            if (G0110D1 != null)
            {

                this.WriteXml_Element(Xmlfile,ASSESSMENT, "G0110D1", (G0110D1));
            }
            if (G0110D2 != null)
            {

                this.WriteXml_Element(Xmlfile,ASSESSMENT, "G0110D2", (G0110D2));
            }
            if (G0110E1 != null)
            {

                this.WriteXml_Element(Xmlfile,ASSESSMENT, "G0110E1", (G0110E1));
            }
            if (G0110E2 != null)
            {

                this.WriteXml_Element(Xmlfile,ASSESSMENT, "G0110E2", (G0110E2));
            }
            // G0110F1 through G0110J2 continue the pairs, each half with its own guard.
            if (G0110F1 != null)
            {

                this.WriteXml_Element(Xmlfile,ASSESSMENT, "G0110F1", (G0110F1));
            }
            if (G0110F2 != null)
            {

                this.WriteXml_Element(Xmlfile,ASSESSMENT, "G0110F2", (G0110F2));
            }
            if (G0110G1 != null)
            {

                this.WriteXml_Element(Xmlfile,ASSESSMENT, "G0110G1", (G0110G1));
            }
            if (G0110G2 != null)
            {

                this.WriteXml_Element(Xmlfile,ASSESSMENT, "G0110G2", (G0110G2));
            }
            if (G0110H1 != null)
            {

                this.WriteXml_Element(Xmlfile,ASSESSMENT, "G0110H1", (G0110H1));
            }
            if (G0110H2 != null)
            {

                this.WriteXml_Element(Xmlfile,ASSESSMENT, "G0110H2", (G0110H2));
            }
            if (G0110I1 != null)
            {

                this.WriteXml_Element(Xmlfile,ASSESSMENT, "G0110I1", (G0110I1));
            }
            if (G0110I2 != null)
            {

                this.WriteXml_Element(Xmlfile,ASSESSMENT, "G0110I2", (G0110I2));
            }
            if (G0110J1 != null)
            {

                this.WriteXml_Element(Xmlfile,ASSESSMENT, "G0110J1", (G0110J1));
            }
            if (G0110J2 != null)
            {

                this.WriteXml_Element(Xmlfile,ASSESSMENT, "G0110J2", (G0110J2));
            }
            // G0120A and G0120B follow the G0110 pairs.
            if (G0120A != null)
            {

                this.WriteXml_Element(Xmlfile,ASSESSMENT, "G0120A", (G0120A));
            }
            if (G0120B != null)
            {

                this.WriteXml_Element(Xmlfile,ASSESSMENT, "G0120B", (G0120B));
            }
            // L0200G is read here, after G0120B and apart from L0200A to L0200Z.
            if (L0200G != null)
            {

                this.WriteXml_Element(Xmlfile,ASSESSMENT, "L0200G", (L0200G));
            }
            // I2500 is read here, long after I2400.
            if (I2500 != null)
            {

                this.WriteXml_Element(Xmlfile,ASSESSMENT, "I2500", (I2500));
            }
            // J0850 is read here, after the J0800 group and the rest of section J.
            if (J0850 != null)
            {

                this.WriteXml_Element(Xmlfile,ASSESSMENT, "J0850", (J0850));
            }
            // M0610C is read here, apart from M0610A and M0610B.
            if (M0610C != null)
            {

                this.WriteXml_Element(Xmlfile,ASSESSMENT, "M0610C", (M0610C));
            }
            // N0350A and N0350B are read here, after N0300 and N0400 were handled earlier.
            if (N0350A != null)
            {

                this.WriteXml_Element(Xmlfile,ASSESSMENT, "N0350A", (N0350A));
            }
            if (N0350B != null)
            {

                this.WriteXml_Element(Xmlfile,ASSESSMENT, "N0350B", (N0350B));
            }
            // O0100Z1 and O0100Z2 are read here, after all the lettered O0100 pairs.
            if (O0100Z1 != null)
            {

                this.WriteXml_Element(Xmlfile,ASSESSMENT, "O0100Z1", (O0100Z1));
            }
            if (O0100Z2 != null)
            {

                this.WriteXml_Element(Xmlfile,ASSESSMENT, "O0100Z2", (O0100Z2));
            }
            // Z0150A and Z0150B are read here, between Z0100B and Z0250A in call order.
            if (Z0150A != null)
            {

                this.WriteXml_Element(Xmlfile,ASSESSMENT, "Z0150A", (Z0150A));
            }
            if (Z0150B != null)
            {

                this.WriteXml_Element(Xmlfile,ASSESSMENT, "Z0150B", (Z0150B));
            }
            if (I5250 != null)
            {

                this.WriteXml_Element(Xmlfile,ASSESSMENT, "I5250", (I5250));
            }
            if (I5350 != null)
            {

                this.WriteXml_Element(Xmlfile,ASSESSMENT, "I5350", (I5350));
            }
            if (I5950 != null)
            {

                this.WriteXml_Element(Xmlfile,ASSESSMENT, "I5950", (I5950));
            }
            // I1550 and I1650 are read here, after I5950.
            if (I1550 != null)
            {

                this.WriteXml_Element(Xmlfile,ASSESSMENT, "I1550", (I1550));
            }
            if (I1650 != null)
            {

                this.WriteXml_Element(Xmlfile,ASSESSMENT, "I1650", (I1650));
            }
            // N0400F and N0400G are read here, after N0400Z.
            if (N0400F != null)
            {

                this.WriteXml_Element(Xmlfile,ASSESSMENT, "N0400F", (N0400F));
            }
            if (N0400G != null)
            {

                this.WriteXml_Element(Xmlfile,ASSESSMENT, "N0400G", (N0400G));
            }
            // O0250B is read here, after O0250A and O0250C.
            if (O0250B != null)
            {

                this.WriteXml_Element(Xmlfile,ASSESSMENT, "O0250B", (O0250B));
            }
            // V0200A12A is read here, after its partner V0200A12B.
            if (V0200A12A != null)
            {

                this.WriteXml_Element(Xmlfile,ASSESSMENT, "V0200A12A", (V0200A12A));
            }
            // Q0400A to Q0600 are read here, apart from Q0100 and Q0300.
            if (Q0400A != null)
            {

                this.WriteXml_Element(Xmlfile,ASSESSMENT, "Q0400A", (Q0400A));
            }
            if (Q0400B != null)
            {

                this.WriteXml_Element(Xmlfile,ASSESSMENT, "Q0400B", (Q0400B));
            }
            if (Q0500A != null)
            {

                this.WriteXml_Element(Xmlfile,ASSESSMENT, "Q0500A", (Q0500A));
            }
            if (Q0500B != null)
            {

                this.WriteXml_Element(Xmlfile,ASSESSMENT, "Q0500B", (Q0500B));
            }
            if (Q0600 != null)
            {

                this.WriteXml_Element(Xmlfile,ASSESSMENT, "Q0600", (Q0600));
            }
            // J0700 is read here, after Q0600.
            if (J0700 != null)
            {

                this.WriteXml_Element(Xmlfile,ASSESSMENT, "J0700", (J0700));
            }
            // I6300 is read here, after J0700.
            if (I6300 != null)
            {

                this.WriteXml_Element(Xmlfile,ASSESSMENT, "I6300", (I6300));
            }
            // O0400 parts 2 and 3 for A, B and C are read here, after the other O0400 parts.
            if (O0400A2 != null)
            {

                this.WriteXml_Element(Xmlfile,ASSESSMENT, "O0400A2", (O0400A2));
            }
            if (O0400A3 != null)
            {

                this.WriteXml_Element(Xmlfile,ASSESSMENT, "O0400A3", (O0400A3));
            }
            if (O0400B2 != null)
            {

                this.WriteXml_Element(Xmlfile,ASSESSMENT, "O0400B2", (O0400B2));
            }
            if (O0400B3 != null)
            {

                this.WriteXml_Element(Xmlfile,ASSESSMENT, "O0400B3", (O0400B3));
            }
            if (O0400C2 != null)
            {

                this.WriteXml_Element(Xmlfile,ASSESSMENT, "O0400C2", (O0400C2));
            }
            if (O0400C3 != null)
            {

                this.WriteXml_Element(Xmlfile,ASSESSMENT, "O0400C3", (O0400C3));
            }
            // X0600F is read here, after the X0600 parts handled earlier.
            if (X0600F != null)
            {

                this.WriteXml_Element(Xmlfile,ASSESSMENT, "X0600F", (X0600F));
            }
            // Z0100C is read here, after Z0100A and Z0100B at earlier points.
            if (Z0100C != null)
            {

                this.WriteXml_Element(Xmlfile,ASSESSMENT, "Z0100C", (Z0100C));
            }
            // Z0250A and Z0250B close the Z items.
            if (Z0250A != null)
            {

                this.WriteXml_Element(Xmlfile,ASSESSMENT, "Z0250A", (Z0250A));
            }
            if (Z0250B != null)
            {

                this.WriteXml_Element(Xmlfile,ASSESSMENT, "Z0250B", (Z0250B));
            }
            // TARGET_DATE, RESIDENT_AGE and EFFECTIVE_DATE are passed on as the properties hold
            // them. Any date formatting or age computation has to happen before this call.
            if (TARGET_DATE != null)
            {

                this.WriteXml_Element(Xmlfile,ASSESSMENT, "TARGET_DATE", (TARGET_DATE));
            }
            if (RESIDENT_AGE != null)
            {

                this.WriteXml_Element(Xmlfile,ASSESSMENT, "RESIDENT_AGE", (RESIDENT_AGE));
            }
            if (EFFECTIVE_DATE != null)
            {

                this.WriteXml_Element(Xmlfile,ASSESSMENT, "EFFECTIVE_DATE", (EFFECTIVE_DATE));
            }
            // ASSESSMENT_ID and ORIGINAL_ASSESSMENT_ID are independent. Either can be passed on
            // alone, since no block here compares them.
            if (ASSESSMENT_ID != null)
            {

                this.WriteXml_Element(Xmlfile,ASSESSMENT, "ASSESSMENT_ID", (ASSESSMENT_ID));
            }
            if (ORIGINAL_ASSESSMENT_ID != null)
            {

                this.WriteXml_Element(Xmlfile,ASSESSMENT, "ORIGINAL_ASSESSMENT_ID", (ORIGINAL_ASSESSMENT_ID));
            }
            // RESIDENT_INTERNAL_ID is guarded like every other field.
            if (RESIDENT_INTERNAL_ID != null)
            {

                this.WriteXml_Element(Xmlfile,ASSESSMENT, "RESIDENT_INTERNAL_ID", (RESIDENT_INTERNAL_ID));
            }
            // SUBMITTING_USER_ID and SUBMISSION_ID are read in sequence.
            if (SUBMITTING_USER_ID != null)
            {

                this.WriteXml_Element(Xmlfile,ASSESSMENT, "SUBMITTING_USER_ID", (SUBMITTING_USER_ID));
            }
            if (SUBMISSION_ID != null)
            {

                this.WriteXml_Element(Xmlfile,ASSESSMENT, "SUBMISSION_ID", (SUBMISSION_ID));
            }
            // SUBMISSION_DATE and SUBMISSION_COMPLETE_DATE are independent.
            if (SUBMISSION_DATE != null)
            {

                this.WriteXml_Element(Xmlfile,ASSESSMENT, "SUBMISSION_DATE", (SUBMISSION_DATE));
            }
            if (SUBMISSION_COMPLETE_DATE != null)
            {

                this.WriteXml_Element(Xmlfile,ASSESSMENT, "SUBMISSION_COMPLETE_DATE", (SUBMISSION_COMPLETE_DATE));
            }
            // RESIDENT_MATCH_CRITERIA is guarded separately.
            if (RESIDENT_MATCH_CRITERIA != null)
            {

                this.WriteXml_Element(Xmlfile,ASSESSMENT, "RESIDENT_MATCH_CRITERIA", (RESIDENT_MATCH_CRITERIA));
            }
            // CBSA_URBAN_RURAL_CODE is read here.
            if (CBSA_URBAN_RURAL_CODE != null)
            {

                this.WriteXml_Element(Xmlfile,ASSESSMENT, "CBSA_URBAN_RURAL_CODE", (CBSA_URBAN_RURAL_CODE));
            }
            // STATE_EXTRACT_FILE_ID is read here.
            if (STATE_EXTRACT_FILE_ID != null)
            {

                this.WriteXml_Element(Xmlfile,ASSESSMENT, "STATE_EXTRACT_FILE_ID", (STATE_EXTRACT_FILE_ID));
            }
            // RECALCULATED_Z0100A to C are read after Z0100A to C. Both the item and its
            // recalculated counterpart are passed on when both are set.
            if (RECALCULATED_Z0100A != null)
            {

                this.WriteXml_Element(Xmlfile,ASSESSMENT, "RECALCULATED_Z0100A", (RECALCULATED_Z0100A));
            }
            if (RECALCULATED_Z0100B != null)
            {

                this.WriteXml_Element(Xmlfile,ASSESSMENT, "RECALCULATED_Z0100B", (RECALCULATED_Z0100B));
            }
            if (RECALCULATED_Z0100C != null)
            {

                this.WriteXml_Element(Xmlfile,ASSESSMENT, "RECALCULATED_Z0100C", (RECALCULATED_Z0100C));
            }
            // CMI_VALUE_FOR_RECALC_Z0100A and CMI_SET_FOR_RECALC_Z0100A are read here.
            if (CMI_VALUE_FOR_RECALC_Z0100A != null)
            {

                this.WriteXml_Element(Xmlfile,ASSESSMENT, "CMI_VALUE_FOR_RECALC_Z0100A", (CMI_VALUE_FOR_RECALC_Z0100A));
            }
            if (CMI_SET_FOR_RECALC_Z0100A != null)
            {

                this.WriteXml_Element(Xmlfile,ASSESSMENT, "CMI_SET_FOR_RECALC_Z0100A", (CMI_SET_FOR_RECALC_Z0100A));
            }
            // RECALCULATED_Z0150A and B and their CMI fields are read here.
            if (RECALCULATED_Z0150A != null)
            {

                this.WriteXml_Element(Xmlfile,ASSESSMENT, "RECALCULATED_Z0150A", (RECALCULATED_Z0150A));
            }
            if (RECALCULATED_Z0150B != null)
            {

                this.WriteXml_Element(Xmlfile,ASSESSMENT, "RECALCULATED_Z0150B", (RECALCULATED_Z0150B));
            }
            if (CMI_VALUE_FOR_RECALC_Z0150A != null)
            {

                this.WriteXml_Element(Xmlfile,ASSESSMENT, "CMI_VALUE_FOR_RECALC_Z0150A", (CMI_VALUE_FOR_RECALC_Z0150A));
            }
            if (CMI_SET_FOR_RECALC_Z0150A != null)
            {

                this.WriteXml_Element(Xmlfile,ASSESSMENT, "CMI_SET_FOR_RECALC_Z0150A", (CMI_SET_FOR_RECALC_Z0150A));
            }
            // RECALCULATED_Z0200A and B are read here.
            if (RECALCULATED_Z0200A != null)
            {

                this.WriteXml_Element(Xmlfile,ASSESSMENT, "RECALCULATED_Z0200A", (RECALCULATED_Z0200A));
            }
            if (RECALCULATED_Z0200B != null)
            {

                this.WriteXml_Element(Xmlfile,ASSESSMENT, "RECALCULATED_Z0200B", (RECALCULATED_Z0200B));
            }
            // Unlike its neighbours, this property and its tag lack RECALC in the name. Both
            // spellings match each other, and changing the tag string alone would change the
            // element name the helper receives.
            if (CMI_VALUE_FOR_Z0200A != null)
            {

                this.WriteXml_Element(Xmlfile,ASSESSMENT, "CMI_VALUE_FOR_Z0200A", (CMI_VALUE_FOR_Z0200A));
            }
            if (CMI_SET_FOR_RECALC_Z0200A != null)
            {

                this.WriteXml_Element(Xmlfile,ASSESSMENT, "CMI_SET_FOR_RECALC_Z0200A", (CMI_SET_FOR_RECALC_Z0200A));
            }
            // RECALCULATED_Z0250A and B and their CMI fields are read here.
            if (RECALCULATED_Z0250A != null)
            {

                this.WriteXml_Element(Xmlfile,ASSESSMENT, "RECALCULATED_Z0250A", (RECALCULATED_Z0250A));
            }
            if (RECALCULATED_Z0250B != null)
            {

                this.WriteXml_Element(Xmlfile,ASSESSMENT, "RECALCULATED_Z0250B", (RECALCULATED_Z0250B));
            }
            if (CMI_VALUE_FOR_RECALC_Z0250A != null)
            {

                this.WriteXml_Element(Xmlfile,ASSESSMENT, "CMI_VALUE_FOR_RECALC_Z0250A", (CMI_VALUE_FOR_RECALC_Z0250A));
            }
            if (CMI_SET_FOR_RECALC_Z0250A != null)
            {

                this.WriteXml_Element(Xmlfile,ASSESSMENT, "CMI_SET_FOR_RECALC_Z0250A", (CMI_SET_FOR_RECALC_Z0250A));
            }
            // FACILITY_PROVIDER_INTERNAL_ID is read here.
            if (FACILITY_PROVIDER_INTERNAL_ID != null)
            {

                this.WriteXml_Element(Xmlfile,ASSESSMENT, "FACILITY_PROVIDER_INTERNAL_ID", (FACILITY_PROVIDER_INTERNAL_ID));
            }
            // X0150 is read here, after FACILITY_PROVIDER_INTERNAL_ID.
            if (X0150 != null)
            {

                this.WriteXml_Element(Xmlfile,ASSESSMENT, "X0150", (X0150));
            }
            // MEDICARE_RUG4_HIER_GRP and its version are read here.
            if (MEDICARE_RUG4_HIER_GRP != null)
            {

                this.WriteXml_Element(Xmlfile,ASSESSMENT, "MEDICARE_RUG4_HIER_GRP", (MEDICARE_RUG4_HIER_GRP));
            }
            if (MEDICARE_RUG4_HIER_VERSION != null)
            {

                this.WriteXml_Element(Xmlfile,ASSESSMENT, "MEDICARE_RUG4_HIER_VERSION", (MEDICARE_RUG4_HIER_VERSION));
            }
            // The MEDICARE_RUG3_IDX_MAX fields are read here.
            if (MEDICARE_RUG3_IDX_MAX_GRP != null)
            {

                this.WriteXml_Element(Xmlfile,ASSESSMENT, "MEDICARE_RUG3_IDX_MAX_GRP", (MEDICARE_RUG3_IDX_MAX_GRP));
            }
            if (MEDICARE_RUG3_IDX_MAX_VERSION != null)
            {

                this.WriteXml_Element(Xmlfile,ASSESSMENT, "MEDICARE_RUG3_IDX_MAX_VERSION", (MEDICARE_RUG3_IDX_MAX_VERSION));
            }
            if (MEDICARE_RUG3_IDX_MAX_CMI_VAL != null)
            {

                this.WriteXml_Element(Xmlfile,ASSESSMENT, "MEDICARE_RUG3_IDX_MAX_CMI_VAL", (MEDICARE_RUG3_IDX_MAX_CMI_VAL));
            }
            if (MEDICARE_RUG3_IDX_MAX_CMI_SET != null)
            {

                this.WriteXml_Element(Xmlfile,ASSESSMENT, "MEDICARE_RUG3_IDX_MAX_CMI_SET", (MEDICARE_RUG3_IDX_MAX_CMI_SET));
            }
            // MEDICARE_RUG3_HIER_GRP and its version are read here.
            if (MEDICARE_RUG3_HIER_GRP != null)
            {

                this.WriteXml_Element(Xmlfile,ASSESSMENT, "MEDICARE_RUG3_HIER_GRP", (MEDICARE_RUG3_HIER_GRP));
            }
            if (MEDICARE_RUG3_HIER_VERSION != null)
            {

                this.WriteXml_Element(Xmlfile,ASSESSMENT, "MEDICARE_RUG3_HIER_VERSION", (MEDICARE_RUG3_HIER_VERSION));
            }
            // BIRTHDATE_SUBMIT_CODE is read here.
            if (BIRTHDATE_SUBMIT_CODE != null)
            {

                this.WriteXml_Element(Xmlfile,ASSESSMENT, "BIRTHDATE_SUBMIT_CODE", (BIRTHDATE_SUBMIT_CODE));
            }
            // S items start here and are read in sequence.
            if (S0101 != null)
            {

                this.WriteXml_Element(Xmlfile,ASSESSMENT, "S0101", (S0101));
            }
            if (S0102 != null)
            {

                this.WriteXml_Element(Xmlfile,ASSESSMENT, "S0102", (S0102));
            }
            if (S0111 != null)
            {

                this.WriteXml_Element(Xmlfile,ASSESSMENT, "S0111", (S0111));
            }
            if (S0115 != null)
            {

                this.WriteXml_Element(Xmlfile,ASSESSMENT, "S0115", (S0115));
            }
            if (S0120 != null)
            {

                this.WriteXml_Element(Xmlfile,ASSESSMENT, "S0120", (S0120));
            }
            if (S0122 != null)
            {

                this.WriteXml_Element(Xmlfile,ASSESSMENT, "S0122", (S0122));
            }
            if (S0123 != null)
            {

                this.WriteXml_Element(Xmlfile,ASSESSMENT, "S0123", (S0123));
            }
            if (S0125 != null)
            {

                this.WriteXml_Element(Xmlfile,ASSESSMENT, "S0125", (S0125));
            }
            if (S0130 != null)
            {

                this.WriteXml_Element(Xmlfile,ASSESSMENT, "S0130", (S0130));
            }
            if (S0140 != null)
            {

                this.WriteXml_Element(Xmlfile,ASSESSMENT, "S0140", (S0140));
            }
            if (S0141 != null)
            {

                this.WriteXml_Element(Xmlfile,ASSESSMENT, "S0141", (S0141));
            }
            if (S0150 != null)
            {

                this.WriteXml_Element(Xmlfile,ASSESSMENT, "S0150", (S0150));
            }
            if (S0180 != null)
            {

                this.WriteXml_Element(Xmlfile,ASSESSMENT, "S0180", (S0180));
            }
            // S0500 to S0520 are read here.
            if (S0500 != null)
            {

                this.WriteXml_Element(Xmlfile,ASSESSMENT, "S0500", (S0500));
            }
            if (S0501 != null)
            {

                this.WriteXml_Element(Xmlfile,ASSESSMENT, "S0501", (S0501));
            }
            if (S0510 != null)
            {

                this.WriteXml_Element(Xmlfile,ASSESSMENT, "S0510", (S0510));
            }
            if (S0511 != null)
            {

                this.WriteXml_Element(Xmlfile,ASSESSMENT, "S0511", (S0511));
            }
            if (S0512 != null)
            {

                this.WriteXml_Element(Xmlfile,ASSESSMENT, "S0512", (S0512));
            }
            if (S0520 != null)
            {

                this.WriteXml_Element(Xmlfile,ASSESSMENT, "S0520", (S0520));
            }
            // S1000 and S1001 are read here.
            if (S1000 != null)
            {

                this.WriteXml_Element(Xmlfile,ASSESSMENT, "S1000", (S1000));
            }
            if (S1001 != null)
            {

                this.WriteXml_Element(Xmlfile,ASSESSMENT, "S1001", (S1001));
            }
            if (S1100A != null)
            {

                this.WriteXml_Element(Xmlfile,ASSESSMENT, "S1100A", (S1100A));
            }
            if (S1100B != null)
            {

                this.WriteXml_Element(Xmlfile,ASSESSMENT, "S1100B", (S1100B));
            }
            if (S1100C != null)
            {

                this.WriteXml_Element(Xmlfile,ASSESSMENT, "S1100C", (S1100C));
            }
            if (S1100D != null)
            {

                this.WriteXml_Element(Xmlfile,ASSESSMENT, "S1100D", (S1100D));
            }
            if (S1100E != null)
            {

                this.WriteXml_Element(Xmlfile,ASSESSMENT, "S1100E", (S1100E));
            }
            if (S1100F != null)
            {

                this.WriteXml_Element(Xmlfile,ASSESSMENT, "S1100F", (S1100F));
            }
            // S1100F1 and S1100F2 are read between S1100F and S1100G.
            if (S1100F1 != null)
            {

                this.WriteXml_Element(Xmlfile,ASSESSMENT, "S1100F1", (S1100F1));
            }
            if (S1100F2 != null)
            {

                this.WriteXml_Element(Xmlfile,ASSESSMENT, "S1100F2", (S1100F2));
            }
            if (S1100G != null)
            {

                this.WriteXml_Element(Xmlfile,ASSESSMENT, "S1100G", (S1100G));
            }
            if (S1100H != null)
            {

                this.WriteXml_Element(Xmlfile,ASSESSMENT, "S1100H", (S1100H));
            }
            if (S1100I != null)
            {

                this.WriteXml_Element(Xmlfile,ASSESSMENT, "S1100I", (S1100I));
            }
            // S1100Z closes the S1100 group.
            if (S1100Z != null)
            {

                this.WriteXml_Element(Xmlfile,ASSESSMENT, "S1100Z", (S1100Z));
            }
            // S1200A to S1200I and Z are read here.
            if (S1200A != null)
            {

                this.WriteXml_Element(Xmlfile,ASSESSMENT, "S1200A", (S1200A));
            }
            if (S1200B != null)
            {

                this.WriteXml_Element(Xmlfile,ASSESSMENT, "S1200B", (S1200B));
            }
            if (S1200C != null)
            {

                this.WriteXml_Element(Xmlfile,ASSESSMENT, "S1200C", (S1200C));
            }
            if (S1200D != null)
            {

                this.WriteXml_Element(Xmlfile,ASSESSMENT, "S1200D", (S1200D));
            }
            if (S1200E != null)
            {

                this.WriteXml_Element(Xmlfile,ASSESSMENT, "S1200E", (S1200E));
            }
            if (S1200F != null)
            {

                this.WriteXml_Element(Xmlfile,ASSESSMENT, "S1200F", (S1200F));
            }
            if (S1200G != null)
            {

                this.WriteXml_Element(Xmlfile,ASSESSMENT, "S1200G", (S1200G));
            }
            if (S1200H != null)
            {

                this.WriteXml_Element(Xmlfile,ASSESSMENT, "S1200H", (S1200H));
            }
            if (S1200I != null)
            {

                this.WriteXml_Element(Xmlfile,ASSESSMENT, "S1200I", (S1200I));
            }
            // S1200Z closes the S1200 group.
            if (S1200Z != null)
            {

                this.WriteXml_Element(Xmlfile,ASSESSMENT, "S1200Z", (S1200Z));
            }
            // S2000 to S2050 are read here.
            if (S2000 != null)
            {

                this.WriteXml_Element(Xmlfile,ASSESSMENT, "S2000", (S2000));
            }
            if (S2001 != null)
            {

                this.WriteXml_Element(Xmlfile,ASSESSMENT, "S2001", (S2001));
            }
            if (S2010 != null)
            {

                this.WriteXml_Element(Xmlfile,ASSESSMENT, "S2010", (S2010));
            }
            if (S2011 != null)
            {

                this.WriteXml_Element(Xmlfile,ASSESSMENT, "S2011", (S2011));
            }
            if (S2015 != null)
            {

                this.WriteXml_Element(Xmlfile,ASSESSMENT, "S2015", (S2015));
            }
            if (S2016 != null)
            {

                this.WriteXml_Element(Xmlfile,ASSESSMENT, "S2016", (S2016));
            }
            if (S2040 != null)
            {

                this.WriteXml_Element(Xmlfile,ASSESSMENT, "S2040", (S2040));
            }
            if (S2050 != null)
            {

                this.WriteXml_Element(Xmlfile,ASSESSMENT, "S2050", (S2050));
            }
            // S3100A to S3100H and Z are read here.
            if (S3100A != null)
            {

                this.WriteXml_Element(Xmlfile,ASSESSMENT, "S3100A", (S3100A));
            }
            if (S3100B != null)
            {

                this.WriteXml_Element(Xmlfile,ASSESSMENT, "S3100B", (S3100B));
            }
            if (S3100C != null)
            {

                this.WriteXml_Element(Xmlfile,ASSESSMENT, "S3100C", (S3100C));
            }
            if (S3100D != null)
            {

                this.WriteXml_Element(Xmlfile,ASSESSMENT, "S3100D", (S3100D));
            }
            if (S3100E != null)
            {

                this.WriteXml_Element(Xmlfile,ASSESSMENT, "S3100E", (S3100E));
            }
            if (S3100F != null)
            {

                this.WriteXml_Element(Xmlfile,ASSESSMENT, "S3100F", (S3100F));
            }
            if (S3100G != null)
            {

                this.WriteXml_Element(Xmlfile,ASSESSMENT, "S3100G", (S3100G));
            }
            if (S3100H != null)
            {

                this.WriteXml_Element(Xmlfile,ASSESSMENT, "S3100H", (S3100H));
            }
            if (S3100Z != null)
            {

                this.WriteXml_Element(Xmlfile,ASSESSMENT, "S3100Z", (S3100Z));
            }
            // S3200A and S3200B are read here.
            if (S3200A != null)
            {

                this.WriteXml_Element(Xmlfile,ASSESSMENT, "S3200A", (S3200A));
            }
            if (S3200B != null)
            {

                this.WriteXml_Element(Xmlfile,ASSESSMENT, "S3200B", (S3200B));
            }
            // S4000A to S4000D are read here.
            if (S4000A != null)
            {

                this.WriteXml_Element(Xmlfile,ASSESSMENT, "S4000A", (S4000A));
            }
            if (S4000B != null)
            {

                this.WriteXml_Element(Xmlfile,ASSESSMENT, "S4000B", (S4000B));
            }
            if (S4000C != null)
            {

                this.WriteXml_Element(Xmlfile,ASSESSMENT, "S4000C", (S4000C));
            }
            if (S4000D != null)
            {

                this.WriteXml_Element(Xmlfile,ASSESSMENT, "S4000D", (S4000D));
            }
            // S4010A to S4010E are read here.
            if (S4010A != null)
            {

                this.WriteXml_Element(Xmlfile,ASSESSMENT, "S4010A", (S4010A));
            }
            if (S4010B != null)
            {

                this.WriteXml_Element(Xmlfile,ASSESSMENT, "S4010B", (S4010B));
            }
            if (S4010C != null)
            {

                this.WriteXml_Element(Xmlfile,ASSESSMENT, "S4010C", (S4010C));
            }
            if (S4010D != null)
            {

                this.WriteXml_Element(Xmlfile,ASSESSMENT, "S4010D", (S4010D));
            }
            if (S4010E != null)
            {

                this.WriteXml_Element(Xmlfile,ASSESSMENT, "S4010E", (S4010E));
            }
            // S4500 is read here.
            if (S4500 != null)
            {

                this.WriteXml_Element(Xmlfile,ASSESSMENT, "S4500", (S4500));
            }
            // S4510A to S4510F are read here.
            if (S4510A != null)
            {

                this.WriteXml_Element(Xmlfile,ASSESSMENT, "S4510A", (S4510A));
            }
            if (S4510B != null)
            {

                this.WriteXml_Element(Xmlfile,ASSESSMENT, "S4510B", (S4510B));
            }
            if (S4510C != null)
            {

                this.WriteXml_Element(Xmlfile,ASSESSMENT, "S4510C", (S4510C));
            }
            if (S4510D != null)
            {

                this.WriteXml_Element(Xmlfile,ASSESSMENT, "S4510D", (S4510D));
            }
            if (S4510E != null)
            {

                this.WriteXml_Element(Xmlfile,ASSESSMENT, "S4510E", (S4510E));
            }
            if (S4510F != null)
            {

                this.WriteXml_Element(Xmlfile,ASSESSMENT, "S4510F", (S4510F));
            }
            // S5000 and S5005 are read here.
            if (S5000 != null)
            {

                this.WriteXml_Element(Xmlfile,ASSESSMENT, "S5000", (S5000));
            }
            if (S5005 != null)
            {

                this.WriteXml_Element(Xmlfile,ASSESSMENT, "S5005", (S5005));
            }
            // S5010 items come in pairs, 1 then 2, from A to I.
            if (S5010A1 != null)
            {

                this.WriteXml_Element(Xmlfile,ASSESSMENT, "S5010A1", (S5010A1));
            }
            if (S5010A2 != null)
            {

                this.WriteXml_Element(Xmlfile,ASSESSMENT, "S5010A2", (S5010A2));
            }
            if (S5010B1 != null)
            {

                this.WriteXml_Element(Xmlfile,ASSESSMENT, "S5010B1", (S5010B1));
            }
            if (S5010B2 != null)
            {

                this.WriteXml_Element(Xmlfile,ASSESSMENT, "S5010B2", (S5010B2));
            }
            if (S5010C1 != null)
            {

                this.WriteXml_Element(Xmlfile,ASSESSMENT, "S5010C1", (S5010C1));
            }
            if (S5010C2 != null)
            {

                this.WriteXml_Element(Xmlfile,ASSESSMENT, "S5010C2", (S5010C2));
            }
            if (S5010D1 != null)
            {

                this.WriteXml_Element(Xmlfile,ASSESSMENT, "S5010D1", (S5010D1));
            }
            if (S5010D2 != null)
            {

                this.WriteXml_Element(Xmlfile,ASSESSMENT, "S5010D2", (S5010D2));
            }
            if (S5010E1 != null)
            {

                this.WriteXml_Element(Xmlfile,ASSESSMENT, "S5010E1", (S5010E1));
            }
            if (S5010E2 != null)
            {

                this.WriteXml_Element(Xmlfile,ASSESSMENT, "S5010E2", (S5010E2));
            }
            if (S5010F1 != null)
            {

                this.WriteXml_Element(Xmlfile,ASSESSMENT, "S5010F1", (S5010F1));
            }
            if (S5010F2 != null)
            {

                this.WriteXml_Element(Xmlfile,ASSESSMENT, "S5010F2", (S5010F2));
            }
            if (S5010G1 != null)
            {

                this.WriteXml_Element(Xmlfile,ASSESSMENT, "S5010G1", (S5010G1));
            }
            if (S5010G2 != null)
            {

                this.WriteXml_Element(Xmlfile,ASSESSMENT, "S5010G2", (S5010G2));
            }
            if (S5010H1 != null)
            {

                this.WriteXml_Element(Xmlfile,ASSESSMENT, "S5010H1", (S5010H1));
            }
            if (S5010H2 != null)
            {

                this.WriteXml_Element(Xmlfile,ASSESSMENT, "S5010H2", (S5010H2));
            }
            if (S5010I1 != null)
            {

                this.WriteXml_Element(Xmlfile,ASSESSMENT, "S5010I1", (S5010I1));
            }
            if (S5010I2 != null)
            {

                this.WriteXml_Element(Xmlfile,ASSESSMENT, "S5010I2", (S5010I2));
            }
            // S6000 to S6050 are read here.
            if (S6000 != null)
            {

                this.WriteXml_Element(Xmlfile,ASSESSMENT, "S6000", (S6000));
            }
            if (S6005 != null)
            {

                this.WriteXml_Element(Xmlfile,ASSESSMENT, "S6005", (S6005));
            }
            if (S6010 != null)
            {

                this.WriteXml_Element(Xmlfile,ASSESSMENT, "S6010", (S6010));
            }
            if (S6050 != null)
            {

                this.WriteXml_Element(Xmlfile,ASSESSMENT, "S6050", (S6050));
            }
            // S6051A to S6051D are read here.
            if (S6051A != null)
            {

                this.WriteXml_Element(Xmlfile,ASSESSMENT, "S6051A", (S6051A));
            }
            if (S6051B != null)
            {

                this.WriteXml_Element(Xmlfile,ASSESSMENT, "S6051B", (S6051B));
            }
            if (S6051C != null)
            {

                this.WriteXml_Element(Xmlfile,ASSESSMENT, "S6051C", (S6051C));
            }
            if (S6051D != null)
            {

                this.WriteXml_Element(Xmlfile,ASSESSMENT, "S6051D", (S6051D));
            }
            // S6100A to E are read, then F1 to F3, then Z.
            if (S6100A != null)
            {

                this.WriteXml_Element(Xmlfile,ASSESSMENT, "S6100A", (S6100A));
            }
            if (S6100B != null)
            {

                this.WriteXml_Element(Xmlfile,ASSESSMENT, "S6100B", (S6100B));
            }
            if (S6100C != null)
            {

                this.WriteXml_Element(Xmlfile,ASSESSMENT, "S6100C", (S6100C));
            }
            if (S6100D != null)
            {

                this.WriteXml_Element(Xmlfile,ASSESSMENT, "S6100D", (S6100D));
            }
            if (S6100E != null)
            {

                this.WriteXml_Element(Xmlfile,ASSESSMENT, "S6100E", (S6100E));
            }
            if (S6100F1 != null)
            {

                this.WriteXml_Element(Xmlfile,ASSESSMENT, "S6100F1", (S6100F1));
            }
            if (S6100F2 != null)
            {

                this.WriteXml_Element(Xmlfile,ASSESSMENT, "S6100F2", (S6100F2));
            }
            if (S6100F3 != null)
            {

                this.WriteXml_Element(Xmlfile,ASSESSMENT, "S6100F3", (S6100F3));
            }
            if (S6100Z != null)
            {

                this.WriteXml_Element(Xmlfile,ASSESSMENT, "S6100Z", (S6100Z));
            }
            // S6200 to S6220 are read here.
            if (S6200 != null)
            {

                this.WriteXml_Element(Xmlfile,ASSESSMENT, "S6200", (S6200));
            }
            if (S6210 != null)
            {

                this.WriteXml_Element(Xmlfile,ASSESSMENT, "S6210", (S6210));
            }
            if (S6220 != null)
            {

                this.WriteXml_Element(Xmlfile,ASSESSMENT, "S6220", (S6220));
            }
            // S8000 items come in triples for A to C.
            if (S8000A1 != null)
            {

                this.WriteXml_Element(Xmlfile,ASSESSMENT, "S8000A1", (S8000A1));
            }
            if (S8000A2 != null)
            {

                this.WriteXml_Element(Xmlfile,ASSESSMENT, "S8000A2", (S8000A2));
            }
            if (S8000A3 != null)
            {

                this.WriteXml_Element(Xmlfile,ASSESSMENT, "S8000A3", (S8000A3));
            }
            if (S8000B1 != null)
            {

                this.WriteXml_Element(Xmlfile,ASSESSMENT, "S8000B1", (S8000B1));
            }
            if (S8000B2 != null)
            {

                this.WriteXml_Element(Xmlfile,ASSESSMENT, "S8000B2", (S8000B2));
            }
            if (S8000B3 != null)
            {

                this.WriteXml_Element(Xmlfile,ASSESSMENT, "S8000B3", (S8000B3));
            }
            if (S8000C1 != null)
            {

                this.WriteXml_Element(Xmlfile,ASSESSMENT, "S8000C1", (S8000C1));
            }
            if (S8000C2 != null)
            {

                this.WriteXml_Element(Xmlfile,ASSESSMENT, "S8000C2", (S8000C2));
            }
            if (S8000C3 != null)
            {

                this.WriteXml_Element(Xmlfile,ASSESSMENT, "S8000C3", (S8000C3));
            }
            // For D, S8000D1 and S8000D3 are read here, and S8000D2 is read much later.
            if (S8000D1 != null)
            {

                this.WriteXml_Element(Xmlfile,ASSESSMENT, "S8000D1", (S8000D1));
            }
            if (S8000D3 != null)
            {

                this.WriteXml_Element(Xmlfile,ASSESSMENT, "S8000D3", (S8000D3));
            }
            // S8000E1 to E3 are read, then S8000Z.
            if (S8000E1 != null)
            {

                this.WriteXml_Element(Xmlfile,ASSESSMENT, "S8000E1", (S8000E1));
            }
            if (S8000E2 != null)
            {

                this.WriteXml_Element(Xmlfile,ASSESSMENT, "S8000E2", (S8000E2));
            }
            if (S8000E3 != null)
            {

                this.WriteXml_Element(Xmlfile,ASSESSMENT, "S8000E3", (S8000E3));
            }
            // S8000Z closes this run of S8000 items.
            if (S8000Z != null)
            {

                this.WriteXml_Element(Xmlfile,ASSESSMENT, "S8000Z", (S8000Z));
            }
            // S8010 items come in triples from A to I.
            if (S8010A1 != null)
            {

                this.WriteXml_Element(Xmlfile,ASSESSMENT, "S8010A1", (S8010A1));
            }
            if (S8010A2 != null)
            {

                this.WriteXml_Element(Xmlfile,ASSESSMENT, "S8010A2", (S8010A2));
            }
            if (S8010A3 != null)
            {

                this.WriteXml_Element(Xmlfile,ASSESSMENT, "S8010A3", (S8010A3));
            }
            if (S8010B1 != null)
            {

                this.WriteXml_Element(Xmlfile,ASSESSMENT, "S8010B1", (S8010B1));
            }
            if (S8010B2 != null)
            {

                this.WriteXml_Element(Xmlfile,ASSESSMENT, "S8010B2", (S8010B2));
            }
            if (S8010B3 != null)
            {

                this.WriteXml_Element(Xmlfile,ASSESSMENT, "S8010B3", (S8010B3));
            }
            if (S8010C1 != null)
            {

                this.WriteXml_Element(Xmlfile,ASSESSMENT, "S8010C1", (S8010C1));
            }
            if (S8010C2 != null)
            {

                this.WriteXml_Element(Xmlfile,ASSESSMENT, "S8010C2", (S8010C2));
            }
            if (S8010C3 != null)
            {

                this.WriteXml_Element(Xmlfile,ASSESSMENT, "S8010C3", (S8010C3));
            }
            if (S8010D1 != null)
            {

                this.WriteXml_Element(Xmlfile,ASSESSMENT, "S8010D1", (S8010D1));
            }
            if (S8010D2 != null)
            {

                this.WriteXml_Element(Xmlfile,ASSESSMENT, "S8010D2", (S8010D2));
            }
            if (S8010D3 != null)
            {

                this.WriteXml_Element(Xmlfile,ASSESSMENT, "S8010D3", (S8010D3));
            }
            if (S8010E1 != null)
            {

                this.WriteXml_Element(Xmlfile,ASSESSMENT, "S8010E1", (S8010E1));
            }
            if (S8010E2 != null)
            {

                this.WriteXml_Element(Xmlfile,ASSESSMENT, "S8010E2", (S8010E2));
            }
            if (S8010E3 != null)
            {

                this.WriteXml_Element(Xmlfile,ASSESSMENT, "S8010E3", (S8010E3));
            }
            if (S8010F1 != null)
            {

                this.WriteXml_Element(Xmlfile,ASSESSMENT, "S8010F1", (S8010F1));
            }
            if (S8010F2 != null)
            {

                this.WriteXml_Element(Xmlfile,ASSESSMENT, "S8010F2", (S8010F2));
            }
            if (S8010F3 != null)
            {

                this.WriteXml_Element(Xmlfile,ASSESSMENT, "S8010F3", (S8010F3));
            }
            if (S8010G1 != null)
            {

                this.WriteXml_Element(Xmlfile,ASSESSMENT, "S8010G1", (S8010G1));
            }
            if (S8010G2 != null)
            {

                this.WriteXml_Element(Xmlfile,ASSESSMENT, "S8010G2", (S8010G2));
            }
            if (S8010G3 != null)
            {

                this.WriteXml_Element(Xmlfile,ASSESSMENT, "S8010G3", (S8010G3));
            }
            if (S8010H1 != null)
            {

                this.WriteXml_Element(Xmlfile,ASSESSMENT, "S8010H1", (S8010H1));
            }
            if (S8010H2 != null)
            {

                this.WriteXml_Element(Xmlfile,ASSESSMENT, "S8010H2", (S8010H2));
            }
            if (S8010H3 != null)
            {

                this.WriteXml_Element(Xmlfile,ASSESSMENT, "S8010H3", (S8010H3));
            }
            if (S8010I1 != null)
            {

                this.WriteXml_Element(Xmlfile,ASSESSMENT, "S8010I1", (S8010I1));
            }
            if (S8010I2 != null)
            {

                this.WriteXml_Element(Xmlfile,ASSESSMENT, "S8010I2", (S8010I2));
            }
            if (S8010I3 != null)
            {

                this.WriteXml_Element(Xmlfile,ASSESSMENT, "S8010I3", (S8010I3));
            }
            // S8010Z closes the S8010 group.
            if (S8010Z != null)
            {

                this.WriteXml_Element(Xmlfile,ASSESSMENT, "S8010Z", (S8010Z));
            }
            // S8020 items come in triples from A to C.
            if (S8020A1 != null)
            {

                this.WriteXml_Element(Xmlfile,ASSESSMENT, "S8020A1", (S8020A1));
            }
            if (S8020A2 != null)
            {

                this.WriteXml_Element(Xmlfile,ASSESSMENT, "S8020A2", (S8020A2));
            }
            if (S8020A3 != null)
            {

                this.WriteXml_Element(Xmlfile,ASSESSMENT, "S8020A3", (S8020A3));
            }
            if (S8020B1 != null)
            {

                this.WriteXml_Element(Xmlfile,ASSESSMENT, "S8020B1", (S8020B1));
            }
            if (S8020B2 != null)
            {

                this.WriteXml_Element(Xmlfile,ASSESSMENT, "S8020B2", (S8020B2));
            }
            if (S8020B3 != null)
            {

                this.WriteXml_Element(Xmlfile,ASSESSMENT, "S8020B3", (S8020B3));
            }
            if (S8020C1 != null)
            {

                this.WriteXml_Element(Xmlfile,ASSESSMENT, "S8020C1", (S8020C1));
            }
            if (S8020C2 != null)
            {

                this.WriteXml_Element(Xmlfile,ASSESSMENT, "S8020C2", (S8020C2));
            }
            if (S8020C3 != null)
            {

                this.WriteXml_Element(Xmlfile,ASSESSMENT, "S8020C3", (S8020C3));
            }
            // S8020Z closes the S8020 group.
            if (S8020Z != null)
            {

                this.WriteXml_Element(Xmlfile,ASSESSMENT, "S8020Z", (S8020Z));
            }
            // S8030A and S8030B triples are read here.
            if (S8030A1 != null)
            {

                this.WriteXml_Element(Xmlfile,ASSESSMENT, "S8030A1", (S8030A1));
            }
            if (S8030A2 != null)
            {

                this.WriteXml_Element(Xmlfile,ASSESSMENT, "S8030A2", (S8030A2));
            }
            if (S8030A3 != null)
            {

                this.WriteXml_Element(Xmlfile,ASSESSMENT, "S8030A3", (S8030A3));
            }
            if (S8030B1 != null)
            {

                this.WriteXml_Element(Xmlfile,ASSESSMENT, "S8030B1", (S8030B1));
            }
            if (S8030B2 != null)
            {

                this.WriteXml_Element(Xmlfile,ASSESSMENT, "S8030B2", (S8030B2));
            }
            if (S8030B3 != null)
            {

                this.WriteXml_Element(Xmlfile,ASSESSMENT, "S8030B3", (S8030B3));
            }
            // S8030C is read after the B triple.
            if (S8030C != null)
            {

                this.WriteXml_Element(Xmlfile,ASSESSMENT, "S8030C", (S8030C));
            }
            // S8030Z closes the S8030 group.
            if (S8030Z != null)
            {

                this.WriteXml_Element(Xmlfile,ASSESSMENT, "S8030Z", (S8030Z));
            }
            // S8040 items come in triples from A to D.
            if (S8040A1 != null)
            {

                this.WriteXml_Element(Xmlfile,ASSESSMENT, "S8040A1", (S8040A1));
            }
            if (S8040A2 != null)
            {

                this.WriteXml_Element(Xmlfile,ASSESSMENT, "S8040A2", (S8040A2));
            }
            if (S8040A3 != null)
            {

                this.WriteXml_Element(Xmlfile,ASSESSMENT, "S8040A3", (S8040A3));
            }
            if (S8040B1 != null)
            {

                this.WriteXml_Element(Xmlfile,ASSESSMENT, "S8040B1", (S8040B1));
            }
            if (S8040B2 != null)
            {

                this.WriteXml_Element(Xmlfile,ASSESSMENT, "S8040B2", (S8040B2));
            }
            if (S8040B3 != null)
            {

                this.WriteXml_Element(Xmlfile,ASSESSMENT, "S8040B3", (S8040B3));
            }
            if (S8040C1 != null)
            {

                this.WriteXml_Element(Xmlfile,ASSESSMENT, "S8040C1", (S8040C1));
            }
            if (S8040C2 != null)
            {

                this.WriteXml_Element(Xmlfile,ASSESSMENT, "S8040C2", (S8040C2));
            }
            if (S8040C3 != null)
            {

                this.WriteXml_Element(Xmlfile,ASSESSMENT, "S8040C3", (S8040C3));
            }
            if (S8040D1 != null)
            {

                this.WriteXml_Element(Xmlfile,ASSESSMENT, "S8040D1", (S8040D1));
            }
            if (S8040D2 != null)
            {

                this.WriteXml_Element(Xmlfile,ASSESSMENT, "S8040D2", (S8040D2));
            }
            if (S8040D3 != null)
            {

                this.WriteXml_Element(Xmlfile,ASSESSMENT, "S8040D3", (S8040D3));
            }
            // S8040Z closes the S8040 group.
            if (S8040Z != null)
            {

                this.WriteXml_Element(Xmlfile,ASSESSMENT, "S8040Z", (S8040Z));
            }
            // S8050A1 to A3 are read here.
            if (S8050A1 != null)
            {

                this.WriteXml_Element(Xmlfile,ASSESSMENT, "S8050A1", (S8050A1));
            }
            if (S8050A2 != null)
            {

                this.WriteXml_Element(Xmlfile,ASSESSMENT, "S8050A2", (S8050A2));
            }
            if (S8050A3 != null)
            {

                this.WriteXml_Element(Xmlfile,ASSESSMENT, "S8050A3", (S8050A3));
            }
            // S8050D is read before S8050B and S8050C.
            if (S8050D != null)
            {

                this.WriteXml_Element(Xmlfile,ASSESSMENT, "S8050D", (S8050D));
            }
            // S8099 is read between S8050D and S8050B.
            if (S8099 != null)
            {

                this.WriteXml_Element(Xmlfile,ASSESSMENT, "S8099", (S8099));
            }
            // S8050B is read here.
            if (S8050B != null)
            {

                this.WriteXml_Element(Xmlfile,ASSESSMENT, "S8050B", (S8050B));
            }
            // S8000D2 is read here, long after S8000D1 and S8000D3.
            if (S8000D2 != null)
            {

                this.WriteXml_Element(Xmlfile,ASSESSMENT, "S8000D2", (S8000D2));
            }
            // S8050C is read here.
            if (S8050C != null)
            {

                this.WriteXml_Element(Xmlfile,ASSESSMENT, "S8050C", (S8050C));
            }
            // S8500 is read here.
            if (S8500 != null)
            {

                this.WriteXml_Element(Xmlfile,ASSESSMENT, "S8500", (S8500));
            }
            // S8510A and B, then S8512A and B, are read here.
            if (S8510A != null)
            {

                this.WriteXml_Element(Xmlfile,ASSESSMENT, "S8510A", (S8510A));
            }
            if (S8510B != null)
            {

                this.WriteXml_Element(Xmlfile,ASSESSMENT, "S8510B", (S8510B));
            }
            if (S8512A != null)
            {

                this.WriteXml_Element(Xmlfile,ASSESSMENT, "S8512A", (S8512A));
            }
            if (S8512B != null)
            {

                this.WriteXml_Element(Xmlfile,ASSESSMENT, "S8512B", (S8512B));
            }
            // S8520A to C, then S8521A to C, are read here.
            if (S8520A != null)
            {

                this.WriteXml_Element(Xmlfile,ASSESSMENT, "S8520A", (S8520A));
            }
            if (S8520B != null)
            {

                this.WriteXml_Element(Xmlfile,ASSESSMENT, "S8520B", (S8520B));
            }
            if (S8520C != null)
            {

                this.WriteXml_Element(Xmlfile,ASSESSMENT, "S8520C", (S8520C));
            }
            if (S8521A != null)
            {

                this.WriteXml_Element(Xmlfile,ASSESSMENT, "S8521A", (S8521A));
            }
            if (S8521B != null)
            {

                this.WriteXml_Element(Xmlfile,ASSESSMENT, "S8521B", (S8521B));
            }
            if (S8521C != null)
            {

                this.WriteXml_Element(Xmlfile,ASSESSMENT, "S8521C", (S8521C));
            }
            // S9000 and S9001 are read here.
            if (S9000 != null)
            {

                this.WriteXml_Element(Xmlfile,ASSESSMENT, "S9000", (S9000));
            }
            if (S9001 != null)
            {

                this.WriteXml_Element(Xmlfile,ASSESSMENT, "S9001", (S9001));
            }
            // S9002A to S9002I are read here.
            if (S9002A != null)
            {

                this.WriteXml_Element(Xmlfile,ASSESSMENT, "S9002A", (S9002A));
            }
            if (S9002B != null)
            {

                this.WriteXml_Element(Xmlfile,ASSESSMENT, "S9002B", (S9002B));
            }
            if (S9002C != null)
            {

                this.WriteXml_Element(Xmlfile,ASSESSMENT, "S9002C", (S9002C));
            }
            if (S9002D != null)
            {

                this.WriteXml_Element(Xmlfile,ASSESSMENT, "S9002D", (S9002D));
            }
            if (S9002E != null)
            {

                this.WriteXml_Element(Xmlfile,ASSESSMENT, "S9002E", (S9002E));
            }
            if (S9002F != null)
            {

                this.WriteXml_Element(Xmlfile,ASSESSMENT, "S9002F", (S9002F));
            }
            if (S9002G != null)
            {

                this.WriteXml_Element(Xmlfile,ASSESSMENT, "S9002G", (S9002G));
            }
            if (S9002H != null)
            {

                this.WriteXml_Element(Xmlfile,ASSESSMENT, "S9002H", (S9002H));
            }
            if (S9002I != null)
            {

                this.WriteXml_Element(Xmlfile,ASSESSMENT, "S9002I", (S9002I));
            }
            // S9003 and S9020 are read here.
            if (S9003 != null)
            {

                this.WriteXml_Element(Xmlfile,ASSESSMENT, "S9003", (S9003));
            }
            if (S9020 != null)
            {

                this.WriteXml_Element(Xmlfile,ASSESSMENT, "S9020", (S9020));
            }
            // S9040A to S9040G are read here.
            if (S9040A != null)
            {

                this.WriteXml_Element(Xmlfile,ASSESSMENT, "S9040A", (S9040A));
            }
            if (S9040B != null)
            {

                this.WriteXml_Element(Xmlfile,ASSESSMENT, "S9040B", (S9040B));
            }
            if (S9040C != null)
            {

                this.WriteXml_Element(Xmlfile,ASSESSMENT, "S9040C", (S9040C));
            }
            if (S9040D != null)
            {

                this.WriteXml_Element(Xmlfile,ASSESSMENT, "S9040D", (S9040D));
            }
            if (S9040E != null)
            {

                this.WriteXml_Element(Xmlfile,ASSESSMENT, "S9040E", (S9040E));
            }
            if (S9040F != null)
            {

                this.WriteXml_Element(Xmlfile,ASSESSMENT, "S9040F", (S9040F));
            }
            if (S9040G != null)
            {

                this.WriteXml_Element(Xmlfile,ASSESSMENT, "S9040G", (S9040G));
            }
            // S9060 is read here.
            if (S9060 != null)
            {

                this.WriteXml_Element(Xmlfile,ASSESSMENT, "S9060", (S9060));
            }
            // S9080A to S9080E are read here.
            if (S9080A != null)
            {

                this.WriteXml_Element(Xmlfile,ASSESSMENT, "S9080A", (S9080A));
            }
            if (S9080B != null)
            {

                this.WriteXml_Element(Xmlfile,ASSESSMENT, "S9080B", (S9080B));
            }
            if (S9080C != null)
            {

                this.WriteXml_Element(Xmlfile,ASSESSMENT, "S9080C", (S9080C));
            }
            if (S9080D != null)
            {

                this.WriteXml_Element(Xmlfile,ASSESSMENT, "S9080D", (S9080D));
            }
            if (S9080E != null)
            {

                this.WriteXml_Element(Xmlfile,ASSESSMENT, "S9080E", (S9080E));
            }
            // S9100A is read, then S9120, then S9100B and S9100C.
            if (S9100A != null)
            {

                this.WriteXml_Element(Xmlfile,ASSESSMENT, "S9100A", (S9100A));
            }
            // S9120 is read between S9100A and S9100B.
            if (S9120 != null)
            {

                this.WriteXml_Element(Xmlfile,ASSESSMENT, "S9120", (S9120));
            }
            // S9100B and S9100C are the last item fields read.
            if (S9100B != null)
            {

                this.WriteXml_Element(Xmlfile,ASSESSMENT, "S9100B", (S9100B));
            }
            if (S9100C != null)
            {

                this.WriteXml_Element(Xmlfile,ASSESSMENT, "S9100C", (S9100C));
            }
            // The root is appended only after every item has been handled, so it becomes the
            // document's single element.
            Xmlfile.AppendChild(ASSESSMENT);
            // Save writes the file only if every earlier step succeeded.
            Xmlfile.Save(filepath);
            // The method returns true when Save completes; any failure throws instead.
            return true;
        }
    }
}
