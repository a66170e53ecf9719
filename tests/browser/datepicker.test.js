const test = require('node:test');
const assert = require('node:assert');
const { launch, open } = require('./site');

let browser;
test.before(async () => { browser = await launch(); });
test.after(async () => { await browser.close(); });

const month = (page) => page.textContent('.navigator_default_month');
const day = (page, d) => page.locator('.navigator_default_day', { hasText: new RegExp('^' + d + '$') });

test('the link opens a month calendar under it; picking a day fills the TextBox and closes it', async () => {
  const page = await open(browser, 'test/DatePicker.aspx');
  await page.fill('#Text', '01/15/2026');
  await page.click('text=Pick');
  const link = await page.locator('#TextPicker').boundingBox();
  const calendar = await page.locator('.navigator_default_main').boundingBox();
  assert.ok(Math.abs(calendar.x - link.x) < 2 && Math.abs(calendar.y - (link.y + link.height)) < 3, 'opens under the picker');
  assert.strictEqual(await month(page), 'January 2026');
  await page.click('.navigator_default_next');
  assert.strictEqual(await month(page), 'February 2026');
  await page.click('.navigator_default_previous');
  await page.click('.navigator_default_previous');
  assert.strictEqual(await month(page), 'December 2025');
  await day(page, 24).click();
  assert.strictEqual(await page.inputValue('#Text'), '12/24/2025');
  assert.strictEqual(await page.textContent('#status'), 'picked 2025-12-24T00:00:00 2025-12-25T00:00:00');
  assert.strictEqual(await page.locator('.navigator_default_main').count(), 0);

  const patterned = await open(browser, 'test/DatePicker.aspx?pattern=yyyy-MM-dd');
  await patterned.fill('#Text', '2026-03-02');
  await patterned.click('#TextPicker img');
  assert.strictEqual(await month(patterned), 'March 2026');
  await day(patterned, 5).click();
  assert.strictEqual(await patterned.inputValue('#Text'), '2026-03-05');
});

test('a Label target gets the date as its text; without ResetTarget the calendar opens at the last pick', async () => {
  const page = await open(browser, 'test/DatePicker.aspx');
  await page.click('#LabelPicker a');
  const shown = await month(page);
  await day(page, 12).click();
  const picked = await page.evaluate(() => labelPicker.format(labelPicker.picked));
  assert.strictEqual(await page.textContent('#Label'), picked);
  await page.evaluate(() => { document.getElementById('Label').textContent = '01/01/2020'; });
  await page.click('#LabelPicker a');
  assert.strictEqual(await month(page), shown);
  assert.strictEqual(await page.locator('.navigator_default_day[style*="background-color"]').textContent(), '12');
});

test('a TargetID that is neither Label nor TextBox fails the page; no TargetID runs only the script', async () => {
  const response = await (await browser.newPage()).goto(new URL('test/DatePicker.aspx?bad=1', require('./site').SITE_URL).href);
  assert.strictEqual(response.status(), 500);
  assert.match(await response.text(), /The control specified in TargetID is not of a supported target type/);

  const page = await open(browser, 'test/DatePicker.aspx');
  await page.fill('#Text', '01/15/2026');
  await page.click('text=Free');
  await day(page, 3).click();
  assert.match(await page.textContent('#status'), /^free \d{4}-\d{2}-03T00:00:00$/);
  assert.strictEqual(await page.inputValue('#Text'), '01/15/2026');
});
